namespace Rendanix.Model.Logs;

/// <summary>
/// The JSON that the logging monitor writes for one request.
/// </summary>
public class LogMonitor
{
    public string ControllerName { get; set; }

    public string ActionName { get; set; }

    public string ActionTypeName { get; set; }

    public string DisplayTitle { get; set; }

    public string HttpMethod { get; set; }

    public string RequestUrl { get; set; }

    public string RemoteIPv4 { get; set; }

    public string UserAgent { get; set; }

    public long TimeOperationElapsedMilliseconds { get; set; }

    public IEnumerable<LogMonitorClaim> AuthorizationClaims { get; set; }

    public IEnumerable<LogMonitorParameter> Parameters { get; set; }

    public LogMonitorReturnInformation ReturnInformation { get; set; }

    /// <summary>
    /// The exception as the JSON held it, if the action threw.
    /// </summary>
    public object Exception { get; set; }

    /// <summary>
    /// The failed model validation as the JSON held it, if any.
    /// </summary>
    public object Validation { get; set; }
}
