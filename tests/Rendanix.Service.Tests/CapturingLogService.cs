using System.Collections.Concurrent;
using Rendanix.Model.Request;

namespace Rendanix.Service.Tests;

/// <summary>
/// A log module hosted in-process that keeps every request it gets.
/// </summary>
internal class CapturingLogService : ILogService
{
    public ConcurrentQueue<object> Received { get; } = new();

    private Task<bool> Take(object request)
    {
        Received.Enqueue(request);
        return Task.FromResult(true);
    }

    public Task<bool> WriteAsync(WriteExceptionLogRequest request, CancellationToken cancellationToken = default) => Take(request);

    public Task<bool> WriteAsync(WriteVisitLogRequest request, CancellationToken cancellationToken = default) => Take(request);

    public Task<bool> WriteAsync(WriteOperationLogRequest request, CancellationToken cancellationToken = default) => Take(request);

    public Task<bool> WriteAsync(WriteDiffLogRequest request, CancellationToken cancellationToken = default) => Take(request);

    public Task<bool> CleanupAsync(CancellationToken cancellationToken = default) => Take(DateTime.Now);
}
