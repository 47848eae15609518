namespace Rendanix.Model.Request;

/// <summary>
/// The relation that files were uploaded for; the upload requests carry the same fields.
/// </summary>
public class RelationQueryRequest
{
    public string RelationType { get; set; }

    public long RelationId { get; set; }
}
