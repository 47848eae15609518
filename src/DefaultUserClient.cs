/*
 * Resolves user ids and updates the current user's avatar and signature under the "user" module.
 * The id query uses BaseClient.GetAsync over HTTP, while the two updates use SetAsync with CAP
 * events that carry only the new URL.
 */
using Rendanix.Model;
using Rendanix.Model.Request;
using DotNetCore.CAP;
using System.ComponentModel;
using System.Net.Http;

namespace Rendanix.Service
{
    /// <summary>
    /// 默认用户客户端实现
    /// </summary>
    public class DefaultUserClient : BaseClient<IUserService>, IUserClient
    {
        public DefaultUserClient(IServiceProvider provider) : base(provider, "user")
        {

        }

        /// <inheritdoc/>
        public Task<IEnumerable<long>> GetUserIdsAsync(GetUserIdsRequest request, CancellationToken cancellationToken = default)
        {
            // POST carries the filter as a JSON body rather than in the query string, even though
            // this call is a read.
            return base.GetAsync(service => service.GetUserIdsAsync(request), baseUri => SendAsAsync<Response<IEnumerable<long>>>(HttpMethod.Post, "user/users", body: request, cancellationToken: cancellationToken));
        }

        [DisplayName("修改当前用户的头像")]
        public Task<bool> UpdateAvatarAsync(string url, CancellationToken cancellationToken = default)
        {
            // Only the URL string is published, so the subscriber has to work out which user to
            // update.
            return SetAsync(service => service.UpdateAvatarAsync(url), publisher => publisher.PublishAsync("Rendanix.UserCenter.User:UpdateAvatar", url, cancellationToken: cancellationToken));
        }

        [DisplayName("修改当前用户的电子签名")]
        public Task<bool> UpdateSignatureAsync(string url, CancellationToken cancellationToken = default)
        {
            // Same shape as the avatar update, on its own topic.
            return SetAsync(service => service.UpdateSignatureAsync(url), publisher => publisher.PublishAsync("Rendanix.UserCenter.User:UpdateSignature", url, cancellationToken: cancellationToken));
        }
    }
}
