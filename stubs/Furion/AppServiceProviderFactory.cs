// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using Microsoft.Extensions.DependencyInjection;

namespace Furion;

/// <summary>
/// Builds the host's service provider and hands it to App.
/// </summary>
internal sealed class AppServiceProviderFactory : IServiceProviderFactory<IServiceCollection>
{
    public IServiceCollection CreateBuilder(IServiceCollection services) => services;

    public IServiceProvider CreateServiceProvider(IServiceCollection containerBuilder)
    {
        return App.RootServices = containerBuilder.BuildServiceProvider();
    }
}
