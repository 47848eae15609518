namespace Rendanix.ConfigCenter.Request;

/// <summary>
/// Changes a configuration entry.
/// </summary>
public class UpdateConfigRequest : AddConfigRequest
{
    public long Id { get; set; }
}
