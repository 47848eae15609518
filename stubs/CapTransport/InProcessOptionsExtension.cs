// Stand-in for a CAP message broker transport, none of which the package registry here serves: it delivers the
// sent messages within this process to the groups that subscribed to their topic.
using DotNetCore.CAP.Transport;
using Microsoft.Extensions.DependencyInjection;

namespace DotNetCore.CAP.InProcess;

/// <summary>
/// Registers the transport marker, the transport and the consumer factory with CAP.
/// </summary>
internal sealed class InProcessOptionsExtension : ICapOptionsExtension
{
    public void AddServices(IServiceCollection services)
    {
        services.AddSingleton(new CapMessageQueueMakerService("InProcess"));
        services.AddSingleton<ITransport, InProcessTransport>();
        services.AddSingleton<IConsumerClientFactory, InProcessConsumerClientFactory>();
    }
}
