// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using Newtonsoft.Json;

namespace Furion.HttpRemote;

/// <summary>
/// Sends built requests with HttpClient and reads the answers with Newtonsoft.
/// </summary>
public class HttpRemoteService : IHttpRemoteService
{
    private readonly HttpClient _client = new();

    public async Task<T> SendAsAsync<T>(HttpRequestBuilder builder, CancellationToken cancellationToken = default)
    {
        using var request = builder.Build();
        using var response = await _client.SendAsync(request, cancellationToken);
        return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(cancellationToken));
    }
}
