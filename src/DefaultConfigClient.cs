/*
 * Reads configuration parameters, token lifetimes and configuration groups through BaseClient.
 * Each method passes two delegates. One calls IConfigService directly when it is registered
 * locally. The other sends a GET relative to the client's "config/" base address when it is not.
 * On the remote route, a failed or thrown request yields default: null for the list, detail and
 * group methods, and 0 for the int methods.
 */
using Rendanix.Model;
using Rendanix.Model.Request;
using Furion.DependencyInjection;
using System.ComponentModel;
using System.Net.Http;

namespace Rendanix.Service
{
    /// <summary>
    ///  客户端通用参数配置服务类
    ///  负责客户端与服务端之间的通用参数配置信息交互
    ///  支持查询参数配置、Token配置、状态配置等
    /// </summary>
    public class DefaultConfigClient : BaseClient<IConfigService>, IConfigClient, ITransient
    {
        /// <summary>
        /// "config" becomes the base path, so every remote request of this client resolves under
        /// &lt;base&gt;/config/.
        /// </summary>
        public DefaultConfigClient(IServiceProvider provider) : base(provider, "config")
        {
        }

        /// <summary>
        ///     获取参数配置列表
        /// </summary>
        /// <returns><see cref="Task{IEnumerable}"/></returns>
        [DisplayName("获取参数配置列表")]
        public Task<IEnumerable<Config>> GetListAsync(CancellationToken cancellationToken = default)
        {
            return GetAsync(service =>
            {
                return service.GetListAsync();
            }, baseUri =>
            {
                // The cancellationToken reaches only this remote request. The local service call
                // takes no token.
                return this.SendAsAsync<Response<IEnumerable<Config>>>(HttpMethod.Get, "config/list", cancellationToken: cancellationToken);
            });
        }

        /// <summary>
        ///     获取参数配置详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns><see cref="Task{Config}"/></returns>
        [DisplayName("获取参数配置详情")]
        public Task<Config> GetDetailAsync(long id, CancellationToken cancellationToken = default)
        {
            return GetAsync(service =>
            {
                // Locally the id is wrapped in a GetRequest; remotely it is sent as the id query
                // parameter.
                return service.GetDetailAsync(new GetRequest { Id = id });
            }, baseUri =>
            {
                return this.SendAsAsync<Response<Config>>(HttpMethod.Get, "config/detail", query: new { id }, cancellationToken: cancellationToken);
            });
        }

        /// <summary>
        ///     根据参数配置编码获取参数配置值
        /// </summary>
        /// <param name="code"></param>
        /// <returns><see cref="Task{T}"/></returns>
        [DisplayName("获取参数配置值")]
        public Task<T> GetConfigValueAsync<T>(string code, CancellationToken cancellationToken = default)
        {
            return GetAsync(service =>
            {
                // When T is a value type, a remote failure returns default(T), such as 0 for int
                // or false for bool. That result looks the same as a stored value of 0 or false.
                return service.GetConfigValueAsync<T>(code);
            }, baseUri =>
            {
                return this.SendAsAsync<Response<T>>(HttpMethod.Get, "config/value", query: new { code }, cancellationToken: cancellationToken);
            });
        }

        /// <summary>
        ///     获取分组列表
        /// </summary>
        /// <returns><see cref="Task{IEnumerable}"/></returns>
        [DisplayName("获取分组列表")]
        public Task<IEnumerable<string>> GetGroupListAsync(CancellationToken cancellationToken = default)
        {
            return GetAsync(service =>
            {
                return service.GetGroupListAsync();
            }, baseUri =>
            {
                return this.SendAsAsync<Response<IEnumerable<string>>>(HttpMethod.Get, "config/groupList", cancellationToken: cancellationToken);
            });
        }

        /// <summary>
        ///     获取 Token 过期时间
        /// </summary>
        /// <returns><see cref="Task{int}"/></returns>
        [DisplayName("获取 Token 过期时间")]
        public Task<int> GetTokenExpireAsync(CancellationToken cancellationToken = default)
        {
            return GetAsync(service =>
            {
                return service.GetTokenExpireAsync();
            }, baseUri =>
            {
                // A remote failure yields 0 here, so a caller using this value as a lifetime must
                // be ready for zero.
                return this.SendAsAsync<Response<int>>(HttpMethod.Get, "config/tokenExpire", cancellationToken: cancellationToken);
            });
        }

        /// <summary>
        ///     获取 RefreshToken 过期时间
        /// </summary>
        /// <returns><see cref="Task{int}"/></returns>
        [DisplayName("获取 RefreshToken 过期时间")]
        public Task<int> GetRefreshTokenExpireAsync(CancellationToken cancellationToken = default)
        {
            return GetAsync(service =>
            {
                return service.GetRefreshTokenExpireAsync();
            }, baseUri =>
            {
                // Same fallback as GetTokenExpireAsync: any remote error or unsuccessful response
                // returns 0.
                return this.SendAsAsync<Response<int>>(HttpMethod.Get, "config/refreshTokenExpire", cancellationToken: cancellationToken);
            });
        }
    }
}
