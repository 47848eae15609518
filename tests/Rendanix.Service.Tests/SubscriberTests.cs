using Furion.EventBus;
using Furion.FriendlyException;
using Microsoft.Extensions.DependencyInjection;
using Rendanix.Model;

namespace Rendanix.Service.Tests;

public class SubscriberTests
{
    /// <summary>
    /// A scoped service: each scope gets its own instance.
    /// </summary>
    public class Probe
    {
    }

    /// <summary>
    /// One root provider serves every subscriber here. Probe is scoped, so distinct Probe instances
    /// show that distinct scopes were created.
    /// </summary>
    private static readonly IServiceScopeFactory Scopes = new ServiceCollection().AddScoped<Probe>().BuildServiceProvider().GetRequiredService<IServiceScopeFactory>();

    private class GenericSubscriber() : BaseCapSubscribe<Probe>(Scopes)
    {
        public Task Run(int request, Func<Probe, int, Task<bool>> handler) => ExecuteAsync(request, handler);

        public Task RunTask(Func<Probe, Task> handler) => ExecuteAsync(handler);

        public void RunAction(int request, Action<Probe, int> handler) => Execute(request, handler);
    }

    private class PlainSubscriber() : BaseCapSubscribe(Scopes)
    {
        public Task Run(int request, Func<Probe, int, Task<bool>> handler) => ExecuteAsync(request, handler);

        public void RunAction(Action<Probe> handler) => Execute(handler);
    }

    private class EventSubscriber() : BaseEventSubscriber(Scopes)
    {
        public Task Run(EventHandlerExecutingContext context, Func<string, CancellationToken, Task<bool>> handler) => ExecuteAsync(context, handler);

        public void RunAction(EventHandlerExecutingContext context, Action<string> handler) => Execute(context, handler);

        public Probe Service() => GetService<Probe>();

        public Probe RequiredService() => GetRequiredService<Probe>();
    }

    /// <summary>
    /// Checks the ErrorCode as well as the exception type, because different subscribers report the
    /// same failure with different codes.
    /// </summary>
    private static async Task AssertFails(ErrorCode code, Func<Task> call)
    {
        var ex = await Assert.ThrowsAsync<OopsException>(call);
        Assert.Equal(code, ex.ErrorCode);
    }

    [Fact]
    public async Task CapHandlersGetTheServiceFromANewScopeEachCall()
    {
        var seen = new List<(Probe, int)>();
        var generic = new GenericSubscriber();
        await generic.Run(1, (probe, request) => { seen.Add((probe, request)); return Task.FromResult(true); });
        await generic.Run(2, (probe, request) => { seen.Add((probe, request)); return Task.FromResult(true); });
        await new PlainSubscriber().Run(3, (probe, request) => { seen.Add((probe, request)); return Task.FromResult(true); });
        Assert.Equal([1, 2, 3], seen.Select(s => s.Item2));
        // Three distinct instances, even across two calls on the same subscriber, show that each
        // call opens its own scope.
        Assert.Equal(3, seen.Select(s => s.Item1).Distinct().Count());
    }

    [Fact]
    public async Task CapHandlersFailOnFalseOrNoDelegateAndPassWhenTaskOrActionCompletes()
    {
        var generic = new GenericSubscriber();
        await AssertFails(ErrorCode.SubscribeBindFailed, () => generic.Run(1, (_, _) => Task.FromResult(false)));
        await AssertFails(ErrorCode.SubscribeBindFailed, () => generic.Run(1, null));
        await AssertFails(ErrorCode.SubscribeBindFailed, () => generic.RunTask(null));
        var plain = new PlainSubscriber();
        // The plain subscriber reports a false result as DataIsInvalid, while the generic one uses
        // SubscribeBindFailed.
        await AssertFails(ErrorCode.DataIsInvalid, () => plain.Run(1, (_, _) => Task.FromResult(false)));
        // Task.Run turns the void call into a Task, so a synchronous throw can be awaited by
        // ThrowsAsync.
        await AssertFails(ErrorCode.DataIsInvalid, () => Task.Run(() => plain.RunAction(null)));

        var calls = 0;
        await generic.RunTask(_ => { calls++; return Task.CompletedTask; });
        generic.RunAction(1, (_, _) => calls++);
        plain.RunAction(_ => calls++);
        Assert.Equal(3, calls);
    }

    [Fact]
    public async Task EventHandlersGetPayloadAndTokenAndFailOnFalseOrNoDelegate()
    {
        using var cancellation = new CancellationTokenSource();
        var context = new EventHandlerExecutingContext(new EventSource("order", cancellation.Token));
        using var subscriber = new EventSubscriber();
        (string, CancellationToken) seen = default;
        await subscriber.Run(context, (payload, token) => { seen = (payload, token); return Task.FromResult(true); });
        // The handler gets the event id string and the token from the event source.
        Assert.Equal(("order", cancellation.Token), seen);

        await AssertFails(ErrorCode.tokenNotFound, () => subscriber.Run(context, (_, _) => Task.FromResult(false)));
        await AssertFails(ErrorCode.tokenNotFound, () => subscriber.Run(context, null));
        await AssertFails(ErrorCode.tokenNotFound, () => Task.Run(() => subscriber.RunAction(context, null)));
    }

    [Fact]
    public async Task EventSubscriberResolvesServicesFromAScopeForEachEventElseFromItsOwn()
    {
        var context = new EventHandlerExecutingContext(new EventSource("order", CancellationToken.None));
        using var subscriber = new EventSubscriber();
        var seen = new List<Probe>();
        // The returned bool doubles as an assertion: false would make Run throw. So inside one
        // event, both lookups must give the same instance.
        await subscriber.Run(context, (_, _) => { seen.Add(subscriber.Service()); return Task.FromResult(subscriber.Service() == subscriber.RequiredService()); });
        subscriber.RunAction(context, _ => seen.Add(subscriber.Service()));
        seen.Add(subscriber.Service());
        // Expected instances: one from each event's scope and one from the subscriber's own scope
        // outside any event.
        Assert.Equal(3, seen.Distinct().Count());
        // Outside an event, repeated lookups keep returning the subscriber's own instance.
        Assert.Same(seen[2], subscriber.RequiredService());
    }
}
