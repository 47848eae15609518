namespace Rendanix.Model.Request;

/// <summary>
/// Renames a stored file.
/// </summary>
public class UpdateFileRequest
{
    public long Id { get; set; }

    public string Name { get; set; }
}
