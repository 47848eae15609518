// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion;

/// <summary>
/// A class whose ConfigureServices(IServiceCollection) the start calls.
/// </summary>
public abstract class AppStartup
{
}
