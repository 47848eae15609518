using System.ComponentModel;

using Rendanix.Model.Request;

using Furion.DependencyInjection;

namespace Rendanix.Service;

/// <summary>
/// Registered as scoped, so one instance is shared within a scope, unlike the transient menu and
/// open-access contracts. Avatar and signature updates act on the current user and take only a url.
/// </summary>
public interface IUserService : IService, IScoped
{
    /// <summary>
    /// 获取用户Id集合
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IEnumerable<long>> GetUserIdsAsync(
        GetUserIdsRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// 修改当前用户的头像
    /// </summary>
    /// <param name="url"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("修改当前用户的头像")]
    Task<bool> UpdateAvatarAsync(string url, CancellationToken cancellationToken = default);

    /// <summary>
    /// 修改当前用户的电子签名
    /// </summary>
    /// <param name="url"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("修改当前用户的电子签名")]
    Task<bool> UpdateSignatureAsync(string url, CancellationToken cancellationToken = default);
}
