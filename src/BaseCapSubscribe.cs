/*
 * Runs a subscriber's work against a service taken from a fresh dependency-injection scope, and
 * turns a failed or missing handler into an error. Each helper creates a scope from the injected
 * IServiceScopeFactory, resolves TService with GetRequiredService, calls the supplied delegate,
 * and disposes the scope when the method exits. The bool-returning variants throw
 * Oops.Oh(ErrorCode.DataIsInvalid) when the delegate returns false. The Task and Action variants
 * throw it only when the delegate is null, because finishing the call sets the result to true.
 * Exceptions thrown by the delegate itself pass straight through to the caller.
 */
using DotNetCore.CAP;
using Furion;
using Furion.DependencyInjection;
using Furion.FriendlyException;
using Rendanix.Model;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Service
{
    /// <summary>
    /// Derived subscribers call the protected helpers from their own methods. Because the type is
    /// marked ISingleton, the scope each helper creates is what gives the resolved services a
    /// lifetime shorter than the subscriber's.
    /// </summary>
    public abstract class BaseCapSubscribe : ICapSubscribe, ISingleton, IPrivateDependency
    {
        /// <summary>
        /// Held for the subscriber's lifetime and used only to create one new scope per helper
        /// call, never to resolve services directly.
        /// </summary>
        private readonly IServiceScopeFactory _factory;
        public BaseCapSubscribe(IServiceScopeFactory factory)
        {
            _factory = factory;
        }

        protected virtual async Task ExecuteAsync<TService, TRequest>(TRequest request, Func<TService, TRequest, Task<bool>> executed)
        {
            var result = false;
            if (executed != null)
            {
                // The scope is declared with using var, so in the async helpers it is disposed
                // only after the awaited delegate has finished, which keeps the resolved service
                // alive for the whole call.
                using var scope = _factory.CreateScope();
                // GetRequiredService throws if TService is not registered, so an unregistered
                // service surfaces as that exception rather than as DataIsInvalid.
                var service = scope.ServiceProvider.GetRequiredService<TService>();
                result = await executed(service, request);
            }
            // Example: a delegate returning false, or a null delegate that leaves result at its
            // initial false, both end here with DataIsInvalid.
            if (!result)
            {
                throw Oops.Oh(ErrorCode.DataIsInvalid);
            }
        }

        protected virtual async Task ExecuteAsync<TService>(Func<TService, Task<bool>> executed)
        {
            var result = false;
            if (executed != null)
            {
                using var scope = _factory.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<TService>();
                result = await executed(service);
            }
            if (!result)
            {
                throw Oops.Oh(ErrorCode.DataIsInvalid);
            }
        }

        protected virtual async Task ExecuteAsync<TService, TRequest>(TRequest request, Func<TService, TRequest, Task> executed)
        {
            var result = false;
            if (executed != null)
            {
                using var scope = _factory.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<TService>();
                await executed(service, request);
                // A Task-returning delegate has no success flag, so completing without an
                // exception counts as success.
                result = true;
            }
            if (!result)
            {
                throw Oops.Oh(ErrorCode.DataIsInvalid);
            }
        }

        protected virtual async Task ExecuteAsync<TService>(Func<TService, Task> executed)
        {
            var result = false;
            if (executed != null)
            {
                using var scope = _factory.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<TService>();
                await executed(service);
                result = true;
            }
            if (!result)
            {
                throw Oops.Oh(ErrorCode.DataIsInvalid);
            }
        }

        protected virtual void Execute<TService, TRequest>(TRequest request, Func<TService, TRequest, bool> executed)
        {
            var result = false;
            if (executed != null)
            {
                using var scope = _factory.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<TService>();
                result = executed(service, request);
            }
            if (!result)
            {
                throw Oops.Oh(ErrorCode.DataIsInvalid);
            }
        }

        protected virtual void Execute<TService>(Func<TService, bool> executed)
        {
            var result = false;
            if (executed != null)
            {
                using var scope = _factory.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<TService>();
                result = executed(service);
            }
            if (!result)
            {
                throw Oops.Oh(ErrorCode.DataIsInvalid);
            }
        }

        protected virtual void Execute<TService, TRequest>(TRequest request, Action<TService, TRequest> executed)
        {
            var result = false;
            if (executed != null)
            {
                using var scope = _factory.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<TService>();
                executed(service, request);
                result = true;
            }
            if (!result)
            {
                throw Oops.Oh(ErrorCode.DataIsInvalid);
            }
        }

        protected virtual void Execute<TService>(Action<TService> executed)
        {
            var result = false;
            if (executed != null)
            {
                using var scope = _factory.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<TService>();
                executed(service);
                result = true;
            }
            if (!result)
            {
                throw Oops.Oh(ErrorCode.DataIsInvalid);
            }
        }
    }
}
