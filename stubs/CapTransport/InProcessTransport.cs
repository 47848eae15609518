// Stand-in for a CAP message broker transport, none of which the package registry here serves: it delivers the
// sent messages within this process to the groups that subscribed to their topic.
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;

namespace DotNetCore.CAP.InProcess;

/// <summary>
/// Sends CAP's messages to the in-process broker.
/// </summary>
internal sealed class InProcessTransport : ITransport
{
    public BrokerAddress BrokerAddress { get; } = new("InProcess", "local");

    public Task<OperateResult> SendAsync(TransportMessage message)
    {
        InProcessBroker.Send(message);
        return Task.FromResult(OperateResult.Success);
    }
}
