// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.DependencyInjection;

/// <summary>
/// Marks a contract that is not itself registered as a service.
/// </summary>
public interface IPrivateDependency
{
}
