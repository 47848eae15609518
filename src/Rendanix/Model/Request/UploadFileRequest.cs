namespace Rendanix.Model.Request;

/// <summary>
/// Uploads one file given as Base64 text, with its name, for a relation.
/// </summary>
public class UploadFileRequest : RelationQueryRequest
{
    public string Base64 { get; set; }

    public string FileName { get; set; }
}
