// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using Microsoft.AspNetCore.Http;

namespace Furion.Extensions;

/// <summary>
/// Helpers on form files.
/// </summary>
public static class FormFileExtensions
{
    /// <summary>
    /// The file's content.
    /// </summary>
    public static byte[] ToByteArray(this IFormFile file)
    {
        using var stream = new MemoryStream();
        file.CopyTo(stream);
        return stream.ToArray();
    }
}
