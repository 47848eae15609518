/*
 * Runs CAP subscriber handlers against a service resolved fresh for each message. A subclass calls
 * one of the Execute or ExecuteAsync overloads with a delegate. The overload opens a new
 * dependency-injection scope from the stored factory, resolves TService from it, runs the
 * delegate, and disposes the scope once the delegate finishes. Overloads whose delegate returns
 * bool treat false as failure, while the Task and Action overloads count any normal return as
 * success. In every overload, a null delegate or a failed result ends in the SubscribeBindFailed
 * error, so the subscriber call fails instead of completing quietly.
 */
using Rendanix.Model;
using DotNetCore.CAP;
using Furion.DependencyInjection;
using Furion.FriendlyException;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Service
{
    /// <summary>
    ///     基础服务实现类
    /// </summary>
    public abstract class BaseCapSubscribe<TService> : ICapSubscribe, ISingleton
    {
        /// <summary>
        /// Only the scope factory is held, not a TService instance. This object is registered as a
        /// singleton, while the resolved service may be scoped, so each call builds and disposes
        /// its own scope.
        /// </summary>
        private readonly IServiceScopeFactory _factory;

        /// <summary>
        ///     构造函数
        /// </summary>
        public BaseCapSubscribe(IServiceScopeFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        ///     异步执行事件
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <param name="request"></param>
        /// <param name="executed"></param>
        /// <returns></returns>
        protected virtual async Task ExecuteAsync<TRequest>(TRequest request, Func<TService, TRequest, Task<bool>> executed)
        {
            // Stays false when executed is null, so a missing delegate reaches the throw below
            // just like a handler that reports false.
            var result = false;

            if (executed is not null)
            {
                // The using declaration disposes the scope at the end of this if block. That is
                // only after the awaited delegate has completed, so the service is not disposed
                // while the handler is still running.
                using var scope = _factory.CreateScope();

                // 获取服务
                var service = scope.ServiceProvider.GetRequiredService<TService>();

                result = await executed(service, request);
            }

            // A false result becomes a friendly exception. Exceptions thrown inside executed, or
            // by GetRequiredService, are not caught here and propagate unchanged.
            if (!result) throw Oops.Oh(ErrorCode.SubscribeBindFailed);
        }

        /// <summary>
        ///     异步执行事件
        /// </summary>
        /// <param name="executed"></param>
        /// <returns></returns>
        protected virtual async Task ExecuteAsync(Func<TService, Task<bool>> executed)
        {
            var result = false;

            if (executed is not null)
            {
                using var scope = _factory.CreateScope();

                // 获取服务
                var service = scope.ServiceProvider.GetRequiredService<TService>();

                result = await executed(service);
            }

            if (!result) throw Oops.Oh(ErrorCode.SubscribeBindFailed);
        }

        /// <summary>
        ///     异步执行事件
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <param name="request"></param>
        /// <param name="executed"></param>
        /// <returns></returns>
        protected virtual async Task ExecuteAsync<TRequest>(TRequest request, Func<TService, TRequest, Task> executed)
        {
            var result = false;

            if (executed is not null)
            {
                using var scope = _factory.CreateScope();

                // 获取服务
                var service = scope.ServiceProvider.GetRequiredService<TService>();

                await executed(service, request);

                // Reached only if the awaited delegate did not throw. A Task-returning handler has
                // no result to inspect, so completion alone counts as success.
                result = true;
            }

            if (!result) throw Oops.Oh(ErrorCode.SubscribeBindFailed);
        }

        /// <summary>
        ///     异步执行事件
        /// </summary>
        /// <param name="executed"></param>
        /// <returns></returns>
        protected virtual async Task ExecuteAsync(Func<TService, Task> executed)
        {
            var result = false;

            if (executed is not null)
            {
                using var scope = _factory.CreateScope();

                // 获取服务
                var service = scope.ServiceProvider.GetRequiredService<TService>();

                await executed(service);

                result = true;
            }

            if (!result) throw Oops.Oh(ErrorCode.SubscribeBindFailed);
        }

        /// <summary>
        ///     执行事件
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <param name="request"></param>
        /// <param name="executed"></param>
        protected virtual void Execute<TRequest>(TRequest request, Func<TService, TRequest, bool> executed)
        {
            var result = false;

            if (executed is not null)
            {
                using var scope = _factory.CreateScope();

                // 获取服务
                var service = scope.ServiceProvider.GetRequiredService<TService>();

                result = executed(service, request);
            }

            // Same rule as the async overloads: executed returning false, or being null, throws
            // SubscribeBindFailed after the scope has already been disposed.
            if (!result) throw Oops.Oh(ErrorCode.SubscribeBindFailed);
        }

        /// <summary>
        ///     执行事件
        /// </summary>
        /// <param name="executed"></param>
        protected virtual void Execute(Func<TService, bool> executed)
        {
            var result = false;

            if (executed is not null)
            {
                using var scope = _factory.CreateScope();

                // 获取服务
                var service = scope.ServiceProvider.GetRequiredService<TService>();

                result = executed(service);
            }

            if (!result) throw Oops.Oh(ErrorCode.SubscribeBindFailed);
        }

        /// <summary>
        ///     执行事件
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <param name="request"></param>
        /// <param name="executed"></param>
        protected virtual void Execute<TRequest>(TRequest request, Action<TService, TRequest> executed)
        {
            var result = false;

            if (executed is not null)
            {
                using var scope = _factory.CreateScope();

                // 获取服务
                var service = scope.ServiceProvider.GetRequiredService<TService>();

                executed(service, request);

                // Set only after the Action returns normally, so a non-null delegate never leads
                // to SubscribeBindFailed in this overload.
                result = true;
            }

            if (!result) throw Oops.Oh(ErrorCode.SubscribeBindFailed);
        }

        /// <summary>
        ///     执行事件
        /// </summary>
        /// <param name="executed"></param>
        protected virtual void Execute(Action<TService> executed)
        {
            var result = false;

            if (executed is not null)
            {
                using var scope = _factory.CreateScope();

                // 获取服务
                var service = scope.ServiceProvider.GetRequiredService<TService>();

                executed(service);

                result = true;
            }

            if (!result) throw Oops.Oh(ErrorCode.SubscribeBindFailed);
        }
    }
}
