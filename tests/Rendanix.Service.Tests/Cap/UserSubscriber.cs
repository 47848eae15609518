using DotNetCore.CAP;
using Microsoft.Extensions.DependencyInjection;
using Rendanix.Model.Request;

namespace Rendanix.Service.Tests.Cap;

/// <summary>
/// The user centre's subscriber, on BaseCapSubscribe.
/// </summary>
public class UserSubscriber(IServiceScopeFactory factory) : BaseCapSubscribe(factory)
{
    [CapSubscribe("Rendanix.UserCenter.OnlineUser:ForceOffline")]
    public Task ForceOffline(long userId) => ExecuteAsync<CapturedEvents, long>(userId, (service, id) => service.Take("ForceOffline", id));

    [CapSubscribe("Rendanix.UserCenter.OnlineUser:PublishNotice")]
    public Task PublishNotice(PublishNoticeRequest request) => ExecuteAsync<CapturedEvents, PublishNoticeRequest>(request, (service, r) => service.Take("PublishNotice", r));

    [CapSubscribe("Rendanix.UserCenter.OnlineUser:Cleanup")]
    public Task Cleanup(DateTime time) => ExecuteAsync<CapturedEvents>(service => service.Take("OnlineUserCleanup", time));

    [CapSubscribe("Rendanix.UserCenter.User:UpdateAvatar")]
    public void UpdateAvatar(string url) => Execute<CapturedEvents, string>(url, (service, u) => service.Take("UpdateAvatar", u).Result);

    [CapSubscribe("Rendanix.UserCenter.User:UpdateSignature")]
    public Task UpdateSignature(string url) => ExecuteAsync<CapturedEvents, string>(url, (service, u) => service.Take("UpdateSignature", u));
}
