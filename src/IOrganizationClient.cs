/*
 * Client call for the current user's organization Ids, cancellable through its token.
 */
using System.ComponentModel;

namespace Rendanix.Service;

public interface IOrganizationClient : IClient
{
    /// <summary>
    /// 获取当前用户所在机构Id列表
    /// </summary>
    /// <returns></returns>
    [DisplayName("获取当前用户所在机构Id集合")]
    Task<IEnumerable<long>> GetUserOrgIdsAsync(
        CancellationToken cancellationToken = default);
}
