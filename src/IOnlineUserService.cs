using System.ComponentModel;

using Rendanix.Model;
using Rendanix.Model.Request;

namespace Rendanix.Service;

/// <summary>
/// Server contract for online users. The DisplayName on PublishNoticeAsync reads as forced sign-out
/// while its summary says publish notice, so whatever reads the display name will see the sign-out
/// label for the notice call.
/// </summary>
public interface IOnlineUserService : IService
{
    /// <summary>
    /// 强制下线
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<bool> ForceOfflineAsync(long userId, CancellationToken cancellationToken = default);

    /// <summary>
    /// 发布公告
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("强制下线")]
    Task<bool> PublishNoticeAsync(PublishNoticeRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 清理在线用户记录
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<bool> CleanupAsync(CancellationToken cancellationToken = default);
}
