/*
 * Forces a user offline, publishes a notice, and cleans up online-user records under the "user"
 * module. Each action pairs a direct IOnlineUserService call with a CAP publish.
 */
using Rendanix.Model.Request;
using DotNetCore.CAP;

namespace Rendanix.Service
{
    /// <summary>
    /// 默认在线用户客户端实现
    /// </summary>
    public class DefaultOnlineUserClient : BaseClient<IOnlineUserService>, IOnlineUserClient
    {
        /// <summary>
        /// Passes the "user" module string shared with the organization and user clients.
        /// </summary>
        public DefaultOnlineUserClient(IServiceProvider provider) : base(provider, "user")
        {

        }

        /// <inheritdoc/>
        public Task<bool> ForceOfflineAsync(long userId, CancellationToken cancellationToken = default)
        {
            // Only the user id is published, so a subscriber gets a bare long with no reason or
            // session detail.
            return SetAsync(service => service.ForceOfflineAsync(userId, cancellationToken), publisher => publisher.PublishAsync("Rendanix.UserCenter.OnlineUser:ForceOffline", userId, cancellationToken: cancellationToken));
        }

        /// <inheritdoc/>
        public Task<bool> PublishNoticeAsync(PublishNoticeRequest request, CancellationToken cancellationToken = default)
        {
            return base.SetAsync(service => service.PublishNoticeAsync(request, cancellationToken), publisher => publisher.PublishAsync("Rendanix.UserCenter.OnlineUser:PublishNotice", request, cancellationToken: cancellationToken));
        }

        public Task<bool> CleanupAsync(CancellationToken cancellationToken = default)
        {
            // As in log cleanup, the payload is DateTime.Now in local time rather than a request
            // object.
            return SetAsync(service => service.CleanupAsync(cancellationToken), publisher => publisher.PublishAsync("Rendanix.UserCenter.OnlineUser:Cleanup", DateTime.Now, cancellationToken: cancellationToken));
        }
    }
}
