using Rendanix.Model.Request;

namespace Rendanix.Service;

/// <summary>
/// Client-side counterpart of the online-user service; its signatures match that service member for
/// member, so a change to one should be applied to both.
/// </summary>
public interface IOnlineUserClient : IClient
{
    /// <summary>
    /// 强制下线
    /// </summary>
    /// <returns></returns>
    Task<bool> ForceOfflineAsync(long userId, CancellationToken cancellationToken = default);

    /// <summary>
    /// 发布公告
    /// </summary>
    /// <returns></returns>
    Task<bool> PublishNoticeAsync(PublishNoticeRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 清理在线用户记录
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<bool> CleanupAsync(CancellationToken cancellationToken = default);
}
