// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using Microsoft.AspNetCore.Http.Extensions;

namespace Microsoft.AspNetCore.Http;

/// <summary>
/// Helpers on requests.
/// </summary>
public static class HttpRequestUrlExtensions
{
    /// <summary>
    /// The request's full URL.
    /// </summary>
    public static string GetRequestUrlAddress(this HttpRequest request) => request.GetEncodedUrl();
}
