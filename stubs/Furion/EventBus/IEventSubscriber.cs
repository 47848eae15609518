// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.EventBus;

/// <summary>
/// Marks a class whose handlers the event bus calls.
/// </summary>
public interface IEventSubscriber
{
}
