/*
 * Drives the log, online-user and user clients against one CAP host and checks what each topic
 * received, then checks the fallback without CAP. CapHost is shared by the whole class, so
 * captured messages and CAP's failed-message count carry over between tests. The last test builds
 * its own hosts instead.
 */
using DotNetCore.CAP.Persistence;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Rendanix.Model.Request;

namespace Rendanix.Service.Tests.Cap;

public class CapClientTests(CapHost cap) : IClassFixture<CapHost>
{
    private readonly CapturedEvents _captured = cap.Host.Services.GetRequiredService<CapturedEvents>();

    private T Client<T>() => cap.Host.Services.GetRequiredService<T>();

    /// <summary>
    /// A request with every field set.
    /// </summary>
    private static T Filled<T>() where T : new()
    {
        var request = new T();
        // Each property gets a value by its type: a string gets its own name, a DateTime a fixed
        // moment, a LogLevel Warning, and anything else 7.5 through Convert.ChangeType. An int
        // therefore gets 8 (decimal to int rounds half to even) and a double 7.5, while a type
        // Convert cannot reach from decimal, such as a nullable, throws.
        foreach (var property in typeof(T).GetProperties())
        {
            var type = property.PropertyType;
            property.SetValue(request, type == typeof(string) ? property.Name : type == typeof(DateTime) ? new DateTime(2026, 12, 14, 8, 30, 0)
                : type == typeof(LogLevel) ? LogLevel.Warning : Convert.ChangeType(7.5m, type));
        }
        return request;
    }

    private async Task AssertReceivedOnce(string topic, object sent)
    {
        // Comparing the Newtonsoft JSON lets the captured value match the sent request field by
        // field, whatever its runtime type; Assert.Single also fails when the topic holds no
        // message or several.
        Assert.Equal(JsonConvert.SerializeObject(sent), JsonConvert.SerializeObject(Assert.Single(await _captured.Received(topic))));
    }

    [Fact]
    public async Task LogClientPublishesEachWriteAndCleanup()
    {
        var client = Client<ILogClient>();
        var diff = Filled<WriteDiffLogRequest>();
        var exception = Filled<WriteExceptionLogRequest>();
        var operation = Filled<WriteOperationLogRequest>();
        var visit = Filled<WriteVisitLogRequest>();
        Assert.True(await client.WriteAsync(diff));
        Assert.True(await client.WriteAsync(exception));
        Assert.True(await client.WriteAsync(operation));
        Assert.True(await client.WriteAsync(visit));
        Assert.True(await client.CleanupAsync());
        await AssertReceivedOnce("Write:Log:Diff", diff);
        await AssertReceivedOnce("Write:Log:Exception", exception);
        await AssertReceivedOnce("Write:Log:Operation", operation);
        await AssertReceivedOnce("Write:Log:Visit", visit);
        // The cleanup message carries a DateTime the test does not choose, so only its type is
        // checked.
        Assert.IsType<DateTime>(Assert.Single(await _captured.Received("Cleanup:Log")));
    }

    [Fact]
    public async Task OnlineUserClientPublishesForceOfflineNoticeAndCleanup()
    {
        var client = Client<IOnlineUserClient>();
        var notice = new PublishNoticeRequest { Title = "Maintenance", Content = "Tonight" };
        Assert.True(await client.ForceOfflineAsync(42));
        Assert.True(await client.PublishNoticeAsync(notice));
        Assert.True(await client.CleanupAsync());
        await AssertReceivedOnce("ForceOffline", 42L);
        await AssertReceivedOnce("PublishNotice", notice);
        Assert.IsType<DateTime>(Assert.Single(await _captured.Received("OnlineUserCleanup")));
    }

    [Fact]
    public async Task UserClientPublishesAvatarAndSignature()
    {
        var client = Client<IUserClient>();
        Assert.True(await client.UpdateAvatarAsync("/files/1/avatar.png"));
        Assert.True(await client.UpdateSignatureAsync("/files/2/signature.png"));
        await AssertReceivedOnce("UpdateAvatar", "/files/1/avatar.png");
        await AssertReceivedOnce("UpdateSignature", "/files/2/signature.png");
    }

    [Fact]
    public async Task SubscriberWhoseServiceReturnsFalseFailsTheMessage()
    {
        var monitoring = Client<IDataStorage>().GetMonitoringApi();
        // The count is read first because the shared host and database keep earlier failures, so
        // only a rise past this baseline shows this message failed; the publish itself still
        // returns true.
        var failed = await monitoring.ReceivedFailedCount();
        Assert.True(await Client<IUserClient>().UpdateAvatarAsync("reject"));
        await CapHost.WaitFor(async () => await monitoring.ReceivedFailedCount() > failed);
    }

    [Fact]
    public async Task WithoutCapTheClientCallsAHostedServiceElseReturnsFalse()
    {
        var local = new CapturingLogService();
        var visit = Filled<WriteVisitLogRequest>();
        using (var host = TestHost.Build(services: services => services.AddSingleton<ILogService>(local)))
        {
            Assert.True(await host.Services.GetRequiredService<ILogClient>().WriteAsync(visit));
        }
        // Assert.Same expects the client without CAP to hand the request object itself to the
        // registered ILogService.
        Assert.Same(visit, Assert.Single(local.Received));
        using var bare = TestHost.Build();
        // A host with neither CAP nor an ILogService gives the client nowhere to send, so it
        // returns false.
        Assert.False(await bare.Services.GetRequiredService<ILogClient>().WriteAsync(visit));
    }
}
