namespace Rendanix.Model.Request;

/// <summary>
/// Deletes one item by id.
/// </summary>
public class DeleteRequest
{
    public long Id { get; set; }
}
