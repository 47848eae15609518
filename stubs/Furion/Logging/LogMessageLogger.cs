// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Furion.Logging;

/// <summary>
/// A logger of one category that makes a LogMessage of each entry.
/// </summary>
internal sealed class LogMessageLogger(string categoryName, LogMessageLoggerProvider provider) : ILogger
{
    public IDisposable BeginScope<TState>(TState state) where TState : notnull => provider.Scopes?.Push(state);

    public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        if (!IsEnabled(logLevel)) return;
        var items = new Dictionary<object, object>();
        provider.Scopes?.ForEachScope((scope, values) =>
        {
            if (scope is IEnumerable<KeyValuePair<string, object>> pairs)
            {
                foreach (var pair in pairs) values[pair.Key] = pair.Value;
            }
        }, items);
        provider.Write(new LogMessage
        {
            LogName = categoryName,
            LogLevel = logLevel,
            EventId = eventId,
            Message = formatter(state, exception),
            Exception = exception,
            LogDateTime = DateTime.Now,
            ThreadId = Environment.CurrentManagedThreadId,
            TraceId = provider.WithTraceId ? Activity.Current?.TraceId.ToString() : null,
            Context = new LogMessageContext(items),
        });
    }
}
