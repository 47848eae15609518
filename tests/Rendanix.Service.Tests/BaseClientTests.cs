/*
 * The test expects BaseClient's protected GetEventId, reached through a small subclass, to trim
 * the id, join its slash- or backslash-separated parts with colons while skipping empty parts, and
 * throw on a blank id.
 */
namespace Rendanix.Service.Tests;

public class BaseClientTests
{
    private class EventIdClient(IServiceProvider provider) : BaseClient<ILogService>(provider)
    {
        public string EventId(string id) => GetEventId(id);
    }

    [Fact]
    public void GetEventIdNormalisesSeparatorsAndRejectsBlankIds()
    {
        using var host = TestHost.Build();
        var client = new EventIdClient(host.Services);
        Assert.Equal("order:event:test", client.EventId(" /order//event\\test/ "));
        Assert.Throws<ArgumentNullException>(() => client.EventId("  "));
    }
}
