// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Console;

namespace Furion.Logging;

/// <summary>
/// Registers monitor, console and database logging.
/// </summary>
public static class LoggingServiceCollectionExtensions
{
    /// <summary>
    /// Keeps the monitor's settings; the monitor that logs "System.Logging.LoggingMonitor" entries
    /// belongs to the host.
    /// </summary>
    public static IServiceCollection AddMonitorLogging(this IServiceCollection services, Action<MonitorLoggingOptions> configure)
    {
        return services.Configure(configure);
    }

    /// <summary>
    /// Replaces the console logger with one that writes a line an entry when WriteFilter says so.
    /// </summary>
    public static IServiceCollection AddConsoleFormatter(this IServiceCollection services, Action<ConsoleLoggingOptions> configure)
    {
        var options = new ConsoleLoggingOptions();
        configure(options);
        foreach (var console in services.Where(d => d.ServiceType == typeof(ILoggerProvider) && d.ImplementationType == typeof(ConsoleLoggerProvider)).ToList())
        {
            services.Remove(console);
        }
        return services.AddSingleton<ILoggerProvider>(new LogMessageLoggerProvider(message =>
        {
            if (options.WriteFilter is null || options.WriteFilter(message))
            {
                Console.WriteLine($"{message.LogDateTime.ToString(options.DateFormat)} {message.LogLevel} {message.LogName}: {message.Message}");
            }
        }));
    }

    /// <summary>
    /// Hands the entries that pass WriteFilter to T, resolved from DI when it is first needed.
    /// </summary>
    public static IServiceCollection AddDatabaseLogging<T>(this IServiceCollection services, Action<DatabaseLoggingOptions> configure) where T : class, IDatabaseLoggingWriter
    {
        var options = new DatabaseLoggingOptions();
        configure(options);
        services.TryAddSingleton<T>();
        services.AddSingleton(provider => new DatabaseLoggingQueue<T>(provider.GetRequiredService<T>, options.WriteFilter));
        services.AddSingleton<IHostedService>(provider => provider.GetRequiredService<DatabaseLoggingQueue<T>>());
        return services.AddSingleton<ILoggerProvider>(provider => new LogMessageLoggerProvider(provider.GetRequiredService<DatabaseLoggingQueue<T>>().Enqueue, options.WithTraceId));
    }
}
