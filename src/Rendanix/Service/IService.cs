namespace Rendanix.Service;

/// <summary>
/// Marks a module service contract that a client can call in-process when the module is hosted here.
/// </summary>
public interface IService
{
}
