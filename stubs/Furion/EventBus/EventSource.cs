// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.EventBus;

/// <summary>
/// A dispatched event: its payload and cancellation token.
/// </summary>
public class EventSource(object payload, CancellationToken cancellationToken = default)
{
    public object Payload { get; } = payload;

    public CancellationToken CancellationToken { get; } = cancellationToken;
}
