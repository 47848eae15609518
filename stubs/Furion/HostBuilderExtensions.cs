// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using System.Reflection;
using System.Runtime.CompilerServices;
using Furion.DependencyInjection;
using Furion.HttpRemote;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;

namespace Furion;

/// <summary>
/// The start that an application calls on its host builder.
/// </summary>
public static class HostBuilderExtensions
{
    private static readonly Type[] Markers = [typeof(ITransient), typeof(IScoped), typeof(ISingleton), typeof(IPrivateDependency)];

    /// <summary>
    /// Hands App the configuration, runs each AppStartup of the calling application's assemblies,
    /// registers each class that carries ITransient, IScoped or ISingleton for its own interfaces,
    /// and hands App the built provider.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TBuilder Inject<TBuilder>(this TBuilder builder) where TBuilder : IHostApplicationBuilder
    {
        App.Configuration = builder.Configuration;
        var services = builder.Services;
        services.AddHttpContextAccessor();
        services.TryAddSingleton<IHttpRemoteService, HttpRemoteService>();

        var types = OwnAssemblies(Assembly.GetCallingAssembly())
            .SelectMany(assembly => assembly.GetExportedTypes())
            .Where(type => type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition)
            .ToList();
        foreach (var type in types.Where(type => type.IsSubclassOf(typeof(AppStartup))))
        {
            type.GetMethod("ConfigureServices", [typeof(IServiceCollection)])?.Invoke(Activator.CreateInstance(type), [services]);
        }
        foreach (var type in types)
        {
            ServiceLifetime? lifetime = typeof(ISingleton).IsAssignableFrom(type) ? ServiceLifetime.Singleton
                : typeof(IScoped).IsAssignableFrom(type) ? ServiceLifetime.Scoped
                : typeof(ITransient).IsAssignableFrom(type) ? ServiceLifetime.Transient : null;
            if (lifetime is null) continue;
            foreach (var contract in type.GetInterfaces().Except(Markers))
            {
                services.TryAddEnumerable(ServiceDescriptor.Describe(contract, type, lifetime.Value));
            }
        }

        builder.ConfigureContainer(new AppServiceProviderFactory());
        return builder;
    }

    /// <summary>
    /// The root assembly and the assemblies it reaches through references that use Furion.
    /// </summary>
    private static IEnumerable<Assembly> OwnAssemblies(Assembly root)
    {
        var found = new Dictionary<string, Assembly>();
        var pending = new Queue<Assembly>([root]);
        while (pending.TryDequeue(out var assembly))
        {
            if (!found.TryAdd(assembly.GetName().Name, assembly)) continue;
            foreach (var reference in assembly.GetReferencedAssemblies().Where(r => !found.ContainsKey(r.Name)))
            {
                var loaded = Assembly.Load(reference);
                if (loaded.GetReferencedAssemblies().Any(r => r.Name == "Furion")) pending.Enqueue(loaded);
            }
        }
        return found.Values;
    }
}
