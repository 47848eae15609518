using Microsoft.AspNetCore.Http;

namespace Rendanix.Model.Request;

/// <summary>
/// Uploads several form files for a relation.
/// </summary>
public class UploadFilesRequest : RelationQueryRequest
{
    public List<IFormFile> Files { get; set; }
}
