// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.Logging;

/// <summary>
/// Writes the log entries that database logging hands it.
/// </summary>
public interface IDatabaseLoggingWriter
{
    Task WriteAsync(LogMessage logMsg, bool flush);
}
