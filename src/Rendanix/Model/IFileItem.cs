using Newtonsoft.Json;

namespace Rendanix.Model;

/// <summary>
/// A stored file; read from JSON as a FileItem.
/// </summary>
[JsonConverter(typeof(FileItemConverter))]
public interface IFileItem
{
    long Id { get; set; }

    string Url { get; set; }

    string Name { get; set; }

    long Size { get; set; }

    string ContentType { get; set; }

    string RelationType { get; set; }

    long RelationId { get; set; }
}
