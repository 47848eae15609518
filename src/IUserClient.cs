using System.ComponentModel;

using Rendanix.Model.Request;

namespace Rendanix.Service;

/// <summary>
/// Client mirror of the user service. Avatar and signature both take a url string and act on the
/// current user only, so neither lets a caller pick another user; keep these signatures in step
/// with the service.
/// </summary>
public interface IUserClient : IClient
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
