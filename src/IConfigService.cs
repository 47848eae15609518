using Rendanix.Model;
using Rendanix.Model.Request;
using Rendanix.ConfigCenter.Request;
using Furion.DependencyInjection;
using System.ComponentModel;

namespace Rendanix.Service
{
    /// <summary>
    /// 参数配置服务接口
    /// </summary>
    public interface IConfigService : IService, ITransient, IPrivateDependency
    {
        /// <summary>
        /// 获取参数配置列表
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取参数配置列表")]
        Task<IEnumerable<Config>> GetListAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// 增加参数配置
        /// </summary>
        /// <param name="item"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("增加参数配置")]
        Task<bool> AddConfigAsync(AddConfigRequest item, CancellationToken cancellationToken = default);

        /// <summary>
        /// 修改参数配置
        /// </summary>
        /// <param name="item"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("增加参数配置")]
        Task<bool> UpdateConfigAsync(UpdateConfigRequest item, CancellationToken cancellationToken = default);

        /// <summary>
        /// 删除参数配置
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("删除参数配置")]
        Task<bool> DeleteConfigAsync(DeleteRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 批量删除参数配置
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("批量删除参数配置")]
        Task<bool> BatchDeleteConfigAsync(IEnumerable<long> ids, CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取参数配置详情
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取参数配置详情")]
        Task<Config> GetDetailAsync(GetRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取参数配置值
        /// </summary>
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
