/*
 * Declares three async calls; only OnlineUserListAsync takes the generic TOnlineUser, while
 * ForceOfflineAsync accepts any object.
 */
using Rendanix.Model.Request;

namespace Rendanix.Service;

public interface IOnlineUserHub<TOnlineUser>
{
    Task OnlineUserListAsync(TOnlineUser context, CancellationToken cancellationToken = default);

    Task ForceOfflineAsync(object context, CancellationToken cancellationToken = default);

    Task PublishNoticeAsync(PublishNoticeRequest request, CancellationToken cancellationToken = default);
}
