// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.HttpRemote;

/// <summary>
/// Sends built requests.
/// </summary>
public interface IHttpRemoteService
{
    /// <summary>
    /// Sends the request and reads the body into T from JSON.
    /// </summary>
    Task<T> SendAsAsync<T>(HttpRequestBuilder builder, CancellationToken cancellationToken = default);
}
