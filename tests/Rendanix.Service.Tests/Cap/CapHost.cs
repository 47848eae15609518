using DotNetCore.CAP;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Rendanix.Service.Tests.Cap;

/// <summary>
/// A started host with CAP on the PostgreSQL that .ci/run starts, the in-process transport and the
/// test subscribers, and no local module services.
/// </summary>
public class CapHost : IAsyncLifetime
{
    public const string Connection = "Host=127.0.0.1;Database=rendanix;Username=rendanix;Password=rendanix";

    public IHost Host { get; } = TestHost.Build(services: services =>
    {
        services.AddSingleton<CapturedEvents>();
        services.AddCap(cap =>
        {
            cap.UsePostgreSql(Connection);
            cap.UseInProcessTransport();
        });
    });

    /// <summary>
    /// Starts the host, then gives CAP's consumers a moment to subscribe: the broker drops what is
    /// sent to a topic before anyone listens.
    /// </summary>
    public async Task InitializeAsync()
    {
        await Host.StartAsync();
        await Task.Delay(1500);
    }

    public async Task DisposeAsync()
    {
        await Host.StopAsync();
        Host.Dispose();
    }

    public static async Task WaitFor(Func<Task<bool>> condition)
    {
        for (var started = DateTime.UtcNow; !await condition(); await Task.Delay(100))
        {
            if (DateTime.UtcNow - started > TimeSpan.FromSeconds(30)) throw new TimeoutException();
        }
    }
}
