using System.Collections.Concurrent;

namespace Rendanix.Service.Tests.Cap;

/// <summary>
/// The service that the test subscribers hand each message to: it records what it gets, and fails the
/// payload "reject".
/// </summary>
public class CapturedEvents
{
    private readonly ConcurrentQueue<(string Topic, object Payload)> _items = new();

    public Task<bool> Take(string topic, object payload)
    {
        var accepted = !Equals(payload, "reject");
        if (accepted) _items.Enqueue((topic, payload));
        return Task.FromResult(accepted);
    }

    /// <summary>
    /// What the topic received, once something has arrived and a moment has passed for repeats.
    /// </summary>
    public async Task<List<object>> Received(string topic)
    {
        await CapHost.WaitFor(() => Task.FromResult(_items.Any(i => i.Topic == topic)));
        await Task.Delay(300);
        return _items.Where(i => i.Topic == topic).Select(i => i.Payload).ToList();
    }
}
