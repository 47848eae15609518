namespace Rendanix.Model.Logs;

/// <summary>
/// One claim of the signed-in user.
/// </summary>
public class LogMonitorClaim
{
    public string Type { get; set; }

    public string Value { get; set; }
}
