// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using Microsoft.Extensions.Logging;

namespace Furion.Logging;

/// <summary>
/// Turns each log entry into a LogMessage and hands it to write.
/// </summary>
internal sealed class LogMessageLoggerProvider(Action<LogMessage> write, bool withTraceId = false) : ILoggerProvider, ISupportExternalScope
{
    internal IExternalScopeProvider Scopes { get; private set; }

    internal Action<LogMessage> Write { get; } = write;

    internal bool WithTraceId { get; } = withTraceId;

    public ILogger CreateLogger(string categoryName) => new LogMessageLogger(categoryName, this);

    public void SetScopeProvider(IExternalScopeProvider scopeProvider) => Scopes = scopeProvider;

    public void Dispose()
    {
    }
}
