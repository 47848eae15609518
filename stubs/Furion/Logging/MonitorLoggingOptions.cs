// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.Logging;

/// <summary>
/// Settings of the request monitor, which belongs to the host.
/// </summary>
public class MonitorLoggingOptions
{
    public string[] IgnorePropertyNames { get; set; }

    public Type[] IgnorePropertyTypes { get; set; }
}
