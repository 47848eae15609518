// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.DependencyInjection;

/// <summary>
/// Registers a class with a transient lifetime for its own interfaces.
/// </summary>
public interface ITransient
{
}
