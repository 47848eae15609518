namespace Rendanix.ConfigCenter.Request;

/// <summary>
/// Adds a configuration entry.
/// </summary>
public class AddConfigRequest
{
    public string Name { get; set; }

    public string Code { get; set; }

    public string Value { get; set; }

    public string GroupCode { get; set; }
}
