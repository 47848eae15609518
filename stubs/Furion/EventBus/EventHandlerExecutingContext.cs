// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.EventBus;

/// <summary>
/// What a handler gets when the code that dispatches an event calls it.
/// </summary>
public class EventHandlerExecutingContext(EventSource source)
{
    public EventSource Source { get; } = source;

    /// <summary>
    /// The payload as T.
    /// </summary>
    public T GetPayload<T>() => (T)Source.Payload;
}
