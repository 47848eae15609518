/*
 * Returns the current user's organization Ids and, unlike the client form, takes no token.
 */
using System.ComponentModel;

namespace Rendanix.Service;

public interface IOrganizationService : IService
{
    /// <summary>
    /// 获取当前用户所在机构Id列表
    /// </summary>
    /// <returns></returns>
    [DisplayName("获取当前用户所在机构Id集合")]
    Task<IEnumerable<long>> GetUserOrgIdsAsync();
}
