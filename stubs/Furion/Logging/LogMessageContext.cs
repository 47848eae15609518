// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.Logging;

/// <summary>
/// Values that came with a log entry, by key.
/// </summary>
public class LogMessageContext(IDictionary<object, object> items)
{
    /// <summary>
    /// The value of the key, or null.
    /// </summary>
    public object Get(object key) => items.TryGetValue(key, out var value) ? value : null;
}
