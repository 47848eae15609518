/*
 * Fetches the organization ids of the current user. BaseClient gets either the in-process
 * IOrganizationService call or an HTTP GET to "organization/userOrgIds".
 */
using Rendanix.Model;
using System.ComponentModel;
using System.Net.Http;
using System.Security.Claims;

namespace Rendanix.Service
{
    /// <summary>
    /// 默认机构客户端实现
    /// </summary>
    public class DefaultOrganizationClient : BaseClient<IOrganizationService>, IOrganizationClient
    {
        public DefaultOrganizationClient(IServiceProvider provider) : base(provider, "user")
        {

        }

        /// <summary>
        /// 获取当前用户所在机构Id集合
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取当前用户所在机构Id集合")]
        public Task<IEnumerable<long>> GetUserOrgIdsAsync(CancellationToken cancellationToken = default)
        {
            // Neither path takes a user argument, so the current user must be resolved by the
            // service or the remote endpoint.
            return this.GetAsync(service => service.GetUserOrgIdsAsync(), baseUri => SendAsAsync<Response<IEnumerable<long>>>(HttpMethod.Get, "organization/userOrgIds", cancellationToken: cancellationToken));
        }
    }
}
