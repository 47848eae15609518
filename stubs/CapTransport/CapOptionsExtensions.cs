// Stand-in for a CAP message broker transport, none of which the package registry here serves: it delivers the
// sent messages within this process to the groups that subscribed to their topic.
using DotNetCore.CAP.InProcess;

namespace DotNetCore.CAP;

/// <summary>
/// Turns the in-process transport on.
/// </summary>
public static class CapOptionsExtensions
{
    public static CapOptions UseInProcessTransport(this CapOptions options)
    {
        options.RegisterExtension(new InProcessOptionsExtension());
        return options;
    }
}
