using Microsoft.Extensions.DependencyInjection;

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
}
