/*
 * Plain data holder for IFileItem; FileItemConverter creates it whenever JSON is read into an
 * IFileItem.
 */
namespace Rendanix.Model;

/// <summary>
/// A stored file.
/// </summary>
public class FileItem : IFileItem
{
    public long Id { get; set; }

    public string Url { get; set; }

    public string Name { get; set; }

    public long Size { get; set; }

    public string ContentType { get; set; }

    public string RelationType { get; set; }

    public long RelationId { get; set; }
}
