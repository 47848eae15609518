namespace Rendanix.Model.Request;

/// <summary>
/// Filters users by organisation.
/// </summary>
public class GetUserIdsRequest
{
    public long? OrgId { get; set; }
}
