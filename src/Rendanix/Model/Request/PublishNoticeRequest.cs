namespace Rendanix.Model.Request;

/// <summary>
/// A notice for the online users.
/// </summary>
public class PublishNoticeRequest
{
    public string Title { get; set; }

    public string Content { get; set; }
}
