/*
 * Registers the default config client and sets up Furion logging at startup. LoggingMonitor output
 * drops byte data and is printed to the console unless turned off. When the event-bus flag is on,
 * monitor records are also handed to EventBusLoggingWriter.
 */
using Furion;
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Furion.Logging;
using Rendanix.Logging;

namespace Rendanix.Service
{
    public class Startup : AppStartup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            // TryAddTransient leaves any IConfigClient registered earlier in place.
            services.TryAddTransient<IConfigClient, DefaultConfigClient>();
            services.AddMonitorLogging(options =>
            {
                // Hides properties named "Byte" and all byte[] values, so file contents are not
                // written into monitor logs.
                options.IgnorePropertyNames = new string[] { nameof(Byte) };
                options.IgnorePropertyTypes = new Type[] { typeof(byte[]) };
            });

            // The flag is read once here, and the lambda below captures it. A configuration change
            // after startup does not affect console output.
            var consoleLog = App.GetConfig<bool?>("Logging:Monitor:ConsoleLog", true) ?? true;
            services.AddConsoleFormatter(options =>
            {
                options.DateFormat = "yyyy-MM-dd HH:mm:ss(zzz) dddd";
                options.WriteFilter = (logMsg) => consoleLog;
            });
            if (App.GetConfig<bool?>("Logging:EventBus:Enabled", true) ?? true)
            {
                services.AddDatabaseLogging<EventBusLoggingWriter>(options =>
                {
                    options.WithTraceId = true;
                    options.WithStackFrame = true;
                    options.IgnoreReferenceLoop = false;
                    // Only entries whose LogName is "System.Logging.LoggingMonitor" reach the
                    // database writer; all other log categories are skipped.
                    options.WriteFilter = (logMsg) => logMsg.LogName == "System.Logging.LoggingMonitor";
                });
            }
        }
    }
}
