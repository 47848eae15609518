/*
 * Base for singleton event bus handlers that resolve services through dependency injection scopes.
 * It keeps one scope for its whole life and opens a fresh scope for each handled event, tracked
 * per async flow, so ServiceProvider picks the event's scope while one is active. Each Execute and
 * ExecuteAsync overload runs its handler inside such a scope. A null handler, or one returning
 * false, becomes an Oops exception with ErrorCode.tokenNotFound.
 */
using Rendanix.Model;
using Furion.DependencyInjection;
using Furion.EventBus;
using Furion.FriendlyException;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Service
{
    /// <summary>
    ///     事件总线订阅者抽象类
    /// </summary>
    public abstract class BaseEventSubscriber : IEventSubscriber, ISingleton, IPrivateDependency, IDisposable
    {
        /// <summary>
        /// One scope is created per subscriber instance and held until Dispose; services resolved
        /// outside an event handler come from it.
        /// </summary>
        private readonly IServiceScope _serviceScope;

        /// <summary>
        /// The scope of the event being handled: each Execute/ExecuteAsync call opens its own, so
        /// events handled at once by this singleton never share a scoped service.
        /// </summary>
        private readonly AsyncLocal<IServiceScope> _eventScope = new();

        private readonly IServiceScopeFactory _scopeFactory;

        /// <summary>
        /// Inside a handler run by an Execute helper, the event's scope wins, so a scoped service
        /// is new per event and is disposed when the handler ends. Anywhere else the subscriber's
        /// own scope is used, so the same scoped instance comes back until Dispose.
        /// </summary>
        private IServiceProvider ServiceProvider => (_eventScope.Value ?? _serviceScope).ServiceProvider;

        public BaseEventSubscriber(IServiceScopeFactory scopeFactory)
        {
            // The factory is kept so each helper can open its own event scope later, while the
            // subscriber scope is made once, here.
            _scopeFactory = scopeFactory;
            _serviceScope = scopeFactory.CreateScope();
        }

        protected virtual async Task ExecuteAsync<TIn>(EventHandlerExecutingContext context,
            Func<TIn, CancellationToken, Task<bool>> executed)
        {
            // The assignment both stores the scope for this async flow and hands it to using. The
            // scope is disposed once the awaited handler finishes, also when it or the check below
            // throws.
            using var scope = _eventScope.Value = _scopeFactory.CreateScope();
            // The null check short-circuits, so a null handler is never invoked. A false result
            // counts as failure: a handler returning false for its payload makes the event's
            // handling throw the tokenNotFound error.
            if (executed == null || !await executed(context.GetPayload<TIn>(), context.Source.CancellationToken))
                throw Oops.Oh(ErrorCode.tokenNotFound);
        }

        protected virtual async Task ExecuteAsync(EventHandlerExecutingContext context,
            Func<CancellationToken, Task<bool>> executed)
        {
            using var scope = _eventScope.Value = _scopeFactory.CreateScope();
            if (executed == null || !await executed(context.Source.CancellationToken))
                throw Oops.Oh(ErrorCode.tokenNotFound);
        }

        protected virtual async Task ExecuteAsync<TIn>(EventHandlerExecutingContext context,
            Func<TIn, CancellationToken, Task> executed)
        {
            using var scope = _eventScope.Value = _scopeFactory.CreateScope();
            // Handlers with no result can't report failure, so only a null handler is an error
            // here. Their own exceptions propagate after the scope is disposed.
            if (executed != null)
                await executed(context.GetPayload<TIn>(), context.Source.CancellationToken);
            else
                throw Oops.Oh(ErrorCode.tokenNotFound);
        }

        protected virtual async Task ExecuteAsync(EventHandlerExecutingContext context,
            Func<CancellationToken, Task> executed)
        {
            using var scope = _eventScope.Value = _scopeFactory.CreateScope();
            if (executed != null)
                await executed(context.Source.CancellationToken);
            else
                throw Oops.Oh(ErrorCode.tokenNotFound);
        }

        /// <summary>
        /// These are the synchronous forms, with the same null and false rules, but the scope is
        /// set through InEventScope.
        /// </summary>
        protected virtual void Execute<TIn>(EventHandlerExecutingContext context, Func<TIn, bool> executed)
        {
            InEventScope(() =>
            {
                if (executed == null || !executed(context.GetPayload<TIn>())) throw Oops.Oh(ErrorCode.tokenNotFound);
            });
        }

        protected virtual void Execute(EventHandlerExecutingContext context, Func<bool> executed)
        {
            InEventScope(() =>
            {
                if (executed == null || !executed()) throw Oops.Oh(ErrorCode.tokenNotFound);
            });
        }

        protected virtual void Execute<TIn>(EventHandlerExecutingContext context, Action<TIn> executed)
        {
            InEventScope(() =>
            {
                if (executed != null)
                    executed(context.GetPayload<TIn>());
                else
                    throw Oops.Oh(ErrorCode.tokenNotFound);
            });
        }

        protected virtual void Execute(EventHandlerExecutingContext context, Action executed)
        {
            InEventScope(() =>
            {
                if (executed != null)
                    executed();
                else
                    throw Oops.Oh(ErrorCode.tokenNotFound);
            });
        }

        /// <summary>
        /// Runs a synchronous handler in its own event scope. Unlike in the async helpers, a scope set
        /// here would outlive the call, so the previous one is put back.
        /// </summary>
        private void InEventScope(Action handle)
        {
            var previous = _eventScope.Value;
            // The scope is disposed at method end, after the finally block has restored the
            // previous value, so the flow no longer points at it then.
            using var scope = _eventScope.Value = _scopeFactory.CreateScope();
            try
            {
                handle();
            }
            finally
            {
                // This restore runs even when handle throws, and nested calls unwind one level
                // each.
                _eventScope.Value = previous;
            }
        }

        /// <summary>
        ///     获取服务
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        protected object GetRequiredService(Type serviceType)
        {
            return ServiceProvider.GetRequiredService(serviceType);
        }

        /// <summary>
        ///     获取服务
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected T GetRequiredService<T>()
        {
            // This throws when T isn't registered, whereas GetService below returns null.
            return ServiceProvider.GetRequiredService<T>();
        }

        /// <summary>
        ///     获取服务
        /// </summary>
        /// <returns></returns>
        protected object GetService(Type serviceType)
        {
            return ServiceProvider.GetService(serviceType);
        }

        /// <summary>
        ///     获取服务
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected T GetService<T>()
        {
            return ServiceProvider.GetService<T>();
        }

        /// <summary>
        ///     获取服务
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected IEnumerable<T> GetServices<T>()
        {
            return ServiceProvider.GetServices<T>();
        }

        protected IEnumerable<object?> GetServices(Type serviceType)
        {
            return ServiceProvider.GetServices(serviceType);
        }

        /// <summary>
        /// Only the subscriber scope is released here. After this, resolving outside an event
        /// handler uses a disposed scope and throws ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            _serviceScope.Dispose();
        }
    }
}
