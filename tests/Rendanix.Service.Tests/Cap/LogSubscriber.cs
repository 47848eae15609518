using DotNetCore.CAP;
using Microsoft.Extensions.DependencyInjection;
using Rendanix.Model.Request;

namespace Rendanix.Service.Tests.Cap;

/// <summary>
/// The log module's subscriber, on BaseCapSubscribe&lt;TService&gt;.
/// </summary>
public class LogSubscriber(IServiceScopeFactory factory) : BaseCapSubscribe<CapturedEvents>(factory)
{
    [CapSubscribe("Write:Log:Diff")]
    public Task Diff(WriteDiffLogRequest request) => ExecuteAsync(request, (service, r) => service.Take("Write:Log:Diff", r));

    [CapSubscribe("Write:Log:Exception")]
    public Task Exception(WriteExceptionLogRequest request) => ExecuteAsync(request, (service, r) => service.Take("Write:Log:Exception", r));

    [CapSubscribe("Write:Log:Operation")]
    public Task Operation(WriteOperationLogRequest request) => ExecuteAsync(request, (service, r) => service.Take("Write:Log:Operation", r));

    [CapSubscribe("Write:Log:Visit")]
    public Task Visit(WriteVisitLogRequest request) => ExecuteAsync(request, (service, r) => service.Take("Write:Log:Visit", r));

    [CapSubscribe("Cleanup:Log")]
    public Task Cleanup(DateTime time) => ExecuteAsync(service => service.Take("Cleanup:Log", time));
}
