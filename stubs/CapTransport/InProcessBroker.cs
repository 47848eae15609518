// Stand-in for a CAP message broker transport, none of which the package registry here serves: it delivers the
// sent messages within this process to the groups that subscribed to their topic.
using System.Collections.Concurrent;
using DotNetCore.CAP.Messages;

namespace DotNetCore.CAP.InProcess;

/// <summary>
/// The process's one broker: which consumer of each group listens to which topic.
/// </summary>
internal static class InProcessBroker
{
    private static readonly ConcurrentDictionary<(string Topic, string Group), InProcessConsumerClient> Subscriptions = new();

    public static void Subscribe(InProcessConsumerClient client, IEnumerable<string> topics)
    {
        foreach (var topic in topics) Subscriptions[(topic, client.Group)] = client;
    }

    public static void Unsubscribe(InProcessConsumerClient client)
    {
        foreach (var subscription in Subscriptions.Where(s => s.Value == client)) Subscriptions.TryRemove(subscription);
    }

    /// <summary>
    /// Hands each subscribed group its own copy of the message, marked with the group as a broker
    /// marks what it delivers; a message for a topic that nobody subscribed to is dropped.
    /// </summary>
    public static void Send(TransportMessage message)
    {
        foreach (var subscription in Subscriptions.Where(s => s.Key.Topic == message.GetName()))
        {
            var headers = new Dictionary<string, string>(message.Headers) { [Headers.Group] = subscription.Key.Group };
            subscription.Value.Deliver(new TransportMessage(headers, message.Body));
        }
    }
}
