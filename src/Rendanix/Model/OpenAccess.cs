namespace Rendanix.Model;

/// <summary>
/// An open-access key pair.
/// </summary>
public class OpenAccess
{
    public string AccessKey { get; set; }

    public string AccessSecret { get; set; }
}
