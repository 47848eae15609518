using Microsoft.AspNetCore.Http;

namespace Rendanix.Model.Request;

/// <summary>
/// Uploads one form file for a relation.
/// </summary>
public class FileUploadRequest : RelationQueryRequest
{
    public IFormFile File { get; set; }
}
