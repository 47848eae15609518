// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using Microsoft.Extensions.Logging;

namespace Furion.Logging;

/// <summary>
/// One log entry as the logging providers hand it on.
/// </summary>
public class LogMessage
{
    /// <summary>
    /// The logger's category.
    /// </summary>
    public string LogName { get; init; }

    public LogLevel LogLevel { get; init; }

    public EventId EventId { get; init; }

    public string Message { get; init; }

    public Exception Exception { get; init; }

    public DateTime LogDateTime { get; init; }

    public int ThreadId { get; init; }

    public string TraceId { get; init; }

    /// <summary>
    /// The values of the dictionary scopes open when the entry was logged.
    /// </summary>
    public LogMessageContext Context { get; init; }
}
