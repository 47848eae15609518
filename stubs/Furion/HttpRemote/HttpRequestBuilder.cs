// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;

namespace Furion.HttpRemote;

/// <summary>
/// Builds one HTTP request: its URL, path and query parameters, headers and content.
/// </summary>
public class HttpRequestBuilder
{
    private readonly HttpMethod _method;
    private readonly Uri _requestUri;
    private readonly List<KeyValuePair<string, string>> _pathParameters = [];
    private readonly List<KeyValuePair<string, string>> _queryParameters = [];
    private readonly List<KeyValuePair<string, string>> _headers = [];
    private string _contentType;
    private Encoding _encoding;
    private object _content;
    private MultipartContentBuilder _multipart;

    private HttpRequestBuilder(HttpMethod method, Uri requestUri)
    {
        _method = method;
        _requestUri = requestUri;
    }

    public static HttpRequestBuilder Create(HttpMethod method, Uri requestUri) => new(method, requestUri);

    public HttpRequestBuilder SetContentType(string contentType)
    {
        _contentType = contentType;
        return this;
    }

    public HttpRequestBuilder SetContentEncoding(Encoding encoding)
    {
        _encoding = encoding;
        return this;
    }

    /// <summary>
    /// Values that fill the {name} placeholders of the URL.
    /// </summary>
    public HttpRequestBuilder WithPathParameters(object parameters)
    {
        _pathParameters.AddRange(Pairs(parameters, true));
        return this;
    }

    /// <summary>
    /// Query parameters from an object's public properties or a dictionary.
    /// </summary>
    public HttpRequestBuilder WithQueryParameters(object parameters)
    {
        _queryParameters.AddRange(Pairs(parameters, true));
        return this;
    }

    /// <summary>
    /// Headers from a dictionary, or with includeProperties from an object's public properties.
    /// </summary>
    public HttpRequestBuilder WithHeaders(object headers, bool includeProperties = false)
    {
        _headers.AddRange(Pairs(headers, includeProperties));
        return this;
    }

    /// <summary>
    /// Content sent as JSON, or as it is when it is text.
    /// </summary>
    public HttpRequestBuilder SetContent(object content, string contentType = null, Encoding encoding = null)
    {
        _content = content;
        _contentType = contentType ?? _contentType;
        _encoding = encoding ?? _encoding;
        return this;
    }

    /// <summary>
    /// Content sent as multipart/form-data.
    /// </summary>
    public HttpRequestBuilder SetMultipartContent(Action<MultipartContentBuilder> configure)
    {
        configure(_multipart = new MultipartContentBuilder());
        return this;
    }

    internal HttpRequestMessage Build()
    {
        var url = _requestUri.ToString();
        foreach (var parameter in _pathParameters)
        {
            url = url.Replace("{" + parameter.Key + "}", Uri.EscapeDataString(parameter.Value));
        }
        if (_queryParameters.Count > 0)
        {
            url += (url.Contains('?') ? "&" : "?") + string.Join("&", _queryParameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }

        var request = new HttpRequestMessage(_method, url);
        foreach (var header in _headers)
        {
            // Content and connection headers do not belong here: TryAddWithoutValidation drops them.
            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }
        if (_multipart is not null)
        {
            request.Content = _multipart.Build();
        }
        else if (_content is not null)
        {
            request.Content = new StringContent(_content as string ?? JsonConvert.SerializeObject(_content), _encoding ?? Encoding.UTF8, _contentType ?? "application/json");
        }
        return request;
    }

    /// <summary>
    /// A dictionary's entries, or the object's public properties, as text; null values are left out.
    /// </summary>
    private static IEnumerable<KeyValuePair<string, string>> Pairs(object source, bool includeProperties)
    {
        IEnumerable<KeyValuePair<string, object>> pairs = source switch
        {
            IEnumerable<KeyValuePair<string, StringValues>> values => values.Select(p => new KeyValuePair<string, object>(p.Key, p.Value.ToString())),
            IDictionary dictionary => dictionary.Keys.Cast<object>().Select(key => new KeyValuePair<string, object>(key.ToString(), dictionary[key])),
            not null when includeProperties => source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(source))),
            _ => [],
        };
        return pairs.Where(p => p.Value is not null)
            .Select(p => new KeyValuePair<string, string>(p.Key, Convert.ToString(p.Value, CultureInfo.InvariantCulture)))
            .ToList();
    }
}
