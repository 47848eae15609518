using Microsoft.AspNetCore.Builder;
using RemoteServices;

namespace Rendanix.Service.Tests;

/// <summary>
/// The remote modules' stand-in, started on a free loopback port for one test class.
/// </summary>
public class RemoteServer : IAsyncLifetime
{
    private readonly WebApplication _app = RemoteServicesApp.Build(["--urls", "http://127.0.0.1:0"]);

    public string Url => _app.Urls.First();

    public Task InitializeAsync() => _app.StartAsync();

    public Task DisposeAsync() => _app.DisposeAsync().AsTask();
}
