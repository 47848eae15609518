// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.Logging;

/// <summary>
/// How console logging writes its lines.
/// </summary>
public class ConsoleLoggingOptions
{
    public string DateFormat { get; set; } = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// An entry is written only when this gives true.
    /// </summary>
    public Func<LogMessage, bool> WriteFilter { get; set; }
}
