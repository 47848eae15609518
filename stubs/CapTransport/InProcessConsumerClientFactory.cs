// Stand-in for a CAP message broker transport, none of which the package registry here serves: it delivers the
// sent messages within this process to the groups that subscribed to their topic.
using DotNetCore.CAP.Transport;

namespace DotNetCore.CAP.InProcess;

/// <summary>
/// Makes a consumer for each group that CAP listens with.
/// </summary>
internal sealed class InProcessConsumerClientFactory : IConsumerClientFactory
{
    public Task<IConsumerClient> CreateAsync(string groupName, byte groupConcurrent) => Task.FromResult<IConsumerClient>(new InProcessConsumerClient(groupName));
}
