using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Rendanix.Logging;

namespace Rendanix.Service.Tests;

public class StartupTests
{
    [Fact]
    public void StartLoadsStartupAndTheClients()
    {
        using var host = TestHost.Build();
        var services = host.Services;
        Assert.IsType<DefaultConfigClient>(services.GetRequiredService<IConfigClient>());
        Assert.IsType<DefaultLogClient>(services.GetRequiredService<ILogClient>());
        Assert.IsType<DefaultFileClient>(services.GetRequiredService<IFileClient>());
        Assert.IsType<DefaultUserClient>(services.GetRequiredService<IUserClient>());
        Assert.IsType<DefaultOrganizationClient>(services.GetRequiredService<IOrganizationClient>());
        Assert.IsType<DefaultOnlineUserClient>(services.GetRequiredService<IOnlineUserClient>());
    }

    [Fact]
    public void LoggingFollowsEventBusEnabledAndMonitorConsoleLogWhichAreOnWhenMissing()
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            using (var quiet = TestHost.Build(new() { ["Host"] = "http://127.0.0.1:9", ["Logging:Monitor:ConsoleLog"] = "false", ["Logging:EventBus:Enabled"] = "false" }))
            {
                Assert.Null(quiet.Services.GetService<EventBusLoggingWriter>());
                quiet.Services.GetRequiredService<ILogger<StartupTests>>().LogWarning("quiet entry");
            }
            using (var loud = TestHost.Build(new() { ["Host"] = "http://127.0.0.1:9", ["Logging:Monitor:ConsoleLog"] = "true", ["Logging:EventBus:Enabled"] = "true" }))
            {
                Assert.NotNull(loud.Services.GetService<EventBusLoggingWriter>());
                loud.Services.GetRequiredService<ILogger<StartupTests>>().LogWarning("loud entry");
            }
            using (var unset = TestHost.Build())
            {
                Assert.NotNull(unset.Services.GetService<EventBusLoggingWriter>());
                unset.Services.GetRequiredService<ILogger<StartupTests>>().LogWarning("unset entry");
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("quiet entry", output.ToString());
        Assert.Contains("Warning Rendanix.Service.Tests.StartupTests: loud entry", output.ToString());
        Assert.Contains("unset entry", output.ToString());
    }
}
