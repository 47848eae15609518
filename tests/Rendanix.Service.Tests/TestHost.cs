using Furion;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

// App keeps the last host's configuration and services, so hosts are built one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rendanix.Service.Tests;

/// <summary>
/// Builds a host the way a host program does: the stand-in's start loads Startup and the clients.
/// </summary>
internal static class TestHost
{
    public static IHost Build(Dictionary<string, string> settings = null, Action<IServiceCollection> services = null)
    {
        var builder = Host.CreateApplicationBuilder();
        builder.Configuration.AddInMemoryCollection(settings ?? new() { ["Host"] = "http://127.0.0.1:9" });
        builder.Inject();
        services?.Invoke(builder.Services);
        return builder.Build();
    }
}
