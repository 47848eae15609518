/*
 * Writes four kinds of log records and triggers log cleanup through BaseClient.SetAsync. Each call
 * pairs a direct ILogService call with a CAP publish of the same request under a fixed topic name.
 * BaseClient picks which path runs. Every method resolves to a bool.
 */
using Rendanix.Model.Request;
using DotNetCore.CAP;

namespace Rendanix.Service
{
    public class DefaultLogClient(IServiceProvider provider) : BaseClient<ILogService>(provider, "log"), ILogClient
    {
        public Task<bool> WriteAsync(WriteDiffLogRequest request, CancellationToken cancellationToken = default)
        {
            // Topic names are matched as exact strings, so any subscriber must use
            // "Write:Log:Diff" verbatim. The four write topics differ only in their last segment.
            return this.SetAsync(service => service.WriteAsync(request, cancellationToken), publisher => publisher.PublishAsync("Write:Log:Diff", request, cancellationToken: cancellationToken));
        }

        public Task<bool> WriteAsync(WriteExceptionLogRequest request, CancellationToken cancellationToken = default)
        {
            return this.SetAsync(service => service.WriteAsync(request, cancellationToken), publisher => publisher.PublishAsync("Write:Log:Exception", request, cancellationToken: cancellationToken));
        }

        public Task<bool> WriteAsync(WriteOperationLogRequest request, CancellationToken cancellationToken = default)
        {
            return this.SetAsync(service => service.WriteAsync(request, cancellationToken), publisher => publisher.PublishAsync("Write:Log:Operation", request, cancellationToken: cancellationToken));
        }

        public Task<bool> WriteAsync(WriteVisitLogRequest request, CancellationToken cancellationToken = default)
        {
            return this.SetAsync(service => service.WriteAsync(request, cancellationToken), publisher => publisher.PublishAsync("Write:Log:Visit", request, cancellationToken: cancellationToken));
        }

        /// <inheritdoc/>
        public Task<bool> CleanupAsync(CancellationToken cancellationToken = default)
        {
            // Cleanup has no request object, so the current local time is published as the message
            // body. A subscriber receives that timestamp, not any cleanup options.
            return SetAsync(service => service.CleanupAsync(cancellationToken), publisher => publisher.PublishAsync("Cleanup:Log", DateTime.Now, cancellationToken: cancellationToken));
        }
    }
}
