namespace Rendanix.Model.Request;

/// <summary>
/// Asks for one item by id.
/// </summary>
public class GetRequest
{
    public long Id { get; set; }
}
