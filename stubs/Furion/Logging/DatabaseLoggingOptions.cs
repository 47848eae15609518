// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.Logging;

/// <summary>
/// Which entries database logging hands its writer, and what they carry.
/// </summary>
public class DatabaseLoggingOptions
{
    public bool WithTraceId { get; set; }

    public bool WithStackFrame { get; set; }

    public bool IgnoreReferenceLoop { get; set; }

    /// <summary>
    /// An entry goes to the writer only when this gives true.
    /// </summary>
    public Func<LogMessage, bool> WriteFilter { get; set; }
}
