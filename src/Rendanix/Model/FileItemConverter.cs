using Newtonsoft.Json.Converters;

namespace Rendanix.Model;

/// <summary>
/// Reads an IFileItem from JSON as a FileItem.
/// </summary>
public class FileItemConverter : CustomCreationConverter<IFileItem>
{
    public override IFileItem Create(Type objectType) => new FileItem();
}
