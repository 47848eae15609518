// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using System.Globalization;
using System.Net.Http.Headers;

namespace Furion.HttpRemote;

/// <summary>
/// Builds multipart/form-data content from files and form items.
/// </summary>
public class MultipartContentBuilder
{
    private readonly MultipartFormDataContent _content = [];

    /// <summary>
    /// Adds a file's bytes as a part with its field name, file name and content type.
    /// </summary>
    public MultipartContentBuilder AddFileAsByteArray(byte[] byteArray, string name, string fileName = null, string contentType = null)
    {
        var part = new ByteArrayContent(byteArray);
        if (!string.IsNullOrWhiteSpace(contentType)) part.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
        _content.Add(part, name, fileName ?? name);
        return this;
    }

    /// <summary>
    /// Adds a value as a text part.
    /// </summary>
    public MultipartContentBuilder AddFormItem(object value, string name)
    {
        _content.Add(new StringContent(Convert.ToString(value, CultureInfo.InvariantCulture)), name);
        return this;
    }

    internal MultipartFormDataContent Build() => _content;
}
