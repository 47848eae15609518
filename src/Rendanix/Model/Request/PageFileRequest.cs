namespace Rendanix.Model.Request;

/// <summary>
/// Asks for one page of files.
/// </summary>
public class PageFileRequest
{
    public int Page { get; set; } = 1;

    public int PageSize { get; set; } = 20;
}
