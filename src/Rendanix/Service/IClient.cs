namespace Rendanix.Service;

/// <summary>
/// Marks a client that calls a module's service in-process, over HTTP or as an event.
/// </summary>
public interface IClient
{
}
