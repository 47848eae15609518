// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using System.Threading.Channels;
using Microsoft.Extensions.Hosting;

namespace Furion.Logging;

/// <summary>
/// Hands the entries that pass the filter to the writer in order, off the logging thread; the writer
/// is resolved when it is first needed. The queue is drained when the host begins to stop.
/// </summary>
internal sealed class DatabaseLoggingQueue<T> : IHostedLifecycleService where T : IDatabaseLoggingWriter
{
    private readonly Channel<LogMessage> _channel = Channel.CreateUnbounded<LogMessage>();
    private readonly Func<LogMessage, bool> _filter;
    private readonly Task _processing;

    public DatabaseLoggingQueue(Func<T> writer, Func<LogMessage, bool> filter)
    {
        _filter = filter;
        _processing = Task.Run(async () =>
        {
            await foreach (var message in _channel.Reader.ReadAllAsync())
            {
                try
                {
                    await writer().WriteAsync(message, _channel.Reader.Count == 0);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        });
    }

    public void Enqueue(LogMessage message)
    {
        if (_filter is null || _filter(message)) _channel.Writer.TryWrite(message);
    }

    public Task StoppingAsync(CancellationToken cancellationToken)
    {
        _channel.Writer.TryComplete();
        return _processing.WaitAsync(cancellationToken);
    }

    public Task StartingAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    public Task StartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    public Task StartedAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    public Task StoppedAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
