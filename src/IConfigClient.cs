using Rendanix.Model;
using Rendanix.Model.Request;
using Furion.DependencyInjection;
using System.ComponentModel;

namespace Rendanix.Service
{
    /// <summary>
    /// 参数配置客户端接口
    /// </summary>
    public interface IConfigClient : IClient, ITransient, IPrivateDependency
    {
        /// <summary>
        /// 获取参数配置列表
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取参数配置列表")]
        Task<IEnumerable<Config>> GetListAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取参数配置详情
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取参数配置详情")]
        Task<Config> GetDetailAsync(long id, CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取参数配置值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="code"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取参数配置值")]
        Task<T> GetConfigValueAsync<T>(string code, CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取分组列表
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取分组列表")]
        Task<IEnumerable<string>> GetGroupListAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取 Token 过期时间
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取 Token 过期时间")]
        Task<int> GetTokenExpireAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取 RefreshToken 过期时间
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取 RefreshToken 过期时间")]
        Task<int> GetRefreshTokenExpireAsync(CancellationToken cancellationToken = default);
    }
}
