// Stand-in for a CAP message broker transport, none of which the package registry here serves: it delivers the
// sent messages within this process to the groups that subscribed to their topic.
using System.Threading.Channels;
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;

namespace DotNetCore.CAP.InProcess;

/// <summary>
/// One group's consumer: hands its messages to CAP one at a time; a rejected message is delivered again.
/// </summary>
internal sealed class InProcessConsumerClient(string group) : IConsumerClient
{
    private readonly Channel<TransportMessage> _messages = Channel.CreateUnbounded<TransportMessage>();

    public string Group { get; } = group;

    public BrokerAddress BrokerAddress { get; } = new("InProcess", "local");

    public Func<TransportMessage, object, Task> OnMessageCallback { get; set; }

    public Action<LogMessageEventArgs> OnLogCallback { get; set; }

    public void Deliver(TransportMessage message) => _messages.Writer.TryWrite(message);

    public Task<ICollection<string>> FetchTopicsAsync(IEnumerable<string> topicNames) => Task.FromResult<ICollection<string>>(topicNames.ToList());

    public Task SubscribeAsync(IEnumerable<string> topics)
    {
        InProcessBroker.Subscribe(this, topics);
        return Task.CompletedTask;
    }

    public async Task ListeningAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        await foreach (var message in _messages.Reader.ReadAllAsync(cancellationToken))
        {
            await OnMessageCallback(message, message);
        }
    }

    public Task CommitAsync(object sender) => Task.CompletedTask;

    public Task RejectAsync(object sender)
    {
        Deliver((TransportMessage)sender);
        return Task.CompletedTask;
    }

    public ValueTask DisposeAsync()
    {
        InProcessBroker.Unsubscribe(this);
        _messages.Writer.TryComplete();
        return ValueTask.CompletedTask;
    }
}
