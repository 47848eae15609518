// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Furion;

/// <summary>
/// The application's configuration, services and current request.
/// </summary>
public static class App
{
    /// <summary>
    /// The host's configuration, handed in by the start.
    /// </summary>
    public static IConfiguration Configuration { get; internal set; }

    /// <summary>
    /// The host's built service provider.
    /// </summary>
    public static IServiceProvider RootServices { get; internal set; }

    /// <summary>
    /// The current request, or null outside one.
    /// </summary>
    public static HttpContext HttpContext => RootServices?.GetService<IHttpContextAccessor>()?.HttpContext;

    /// <summary>
    /// Reads the configuration at path as T; a missing key gives default(T). The flag is taken for the
    /// callers' signature: the configuration is always read as it stands.
    /// </summary>
    public static T GetConfig<T>(string path, bool reloadable = false)
    {
        return Configuration is null ? default : Configuration.GetSection(path).Get<T>();
    }
}
