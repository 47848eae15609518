/*
 * Turns request-monitoring data attached to log messages into exception, visit or operation log
 * records and sends them through a log client. WriteAsync reads the "loggingMonitor" context value
 * as JSON, gathers identity claims, resolves the remote IPv4 address to a location with
 * GetIpAddress and parses the User-Agent. It then picks one record type: exception when either the
 * message or the monitor carries an exception, visit for the userInfo and logout actions, and
 * operation otherwise, the last only when the sys_oplog setting is true. Each write opens its own
 * scope to resolve ILogClient and, for operations, IConfigClient, and a missing client just skips
 * the write. Failures inside the writing block are logged with the writer's own logger and not
 * rethrown.
 */
using Furion;
using Furion.Logging;
using IPTools.Core;
using Rendanix.Model;
using Rendanix.Model.Logs;
using Rendanix.Model.Request;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Threading.Tasks;
using UAParser;
using Rendanix.Service;

namespace Rendanix.Logging;

/// <summary>
/// 事件总线日志
/// </summary>
public class EventBusLoggingWriter : IDatabaseLoggingWriter, IDisposable
{
    /// <summary>
    /// Used to open a fresh scope per write, so the log and config clients are resolved anew each
    /// time.
    /// </summary>
    private readonly IServiceScopeFactory _scopeFactory;
    /// <summary>
    /// Created once in the constructor and kept for the writer's lifetime; it serves only to
    /// resolve _logger.
    /// </summary>
    private readonly IServiceScope _serviceScope;
    private readonly ILogger<EventBusLoggingWriter> _logger;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public EventBusLoggingWriter(IServiceScopeFactory scopeFactory)
    {
        _scopeFactory = scopeFactory;
        _serviceScope = scopeFactory.CreateScope();
        // The logger comes from the long-lived scope rather than a per-write one, so it is still
        // usable in the catch after a per-write scope has been left.
        _logger = _serviceScope.ServiceProvider.GetRequiredService<ILogger<EventBusLoggingWriter>>();
    }

    /// <summary>
    /// 写入日志
    /// </summary>
    /// <param name="logMsg"></param>
    /// <param name="flush"></param>
    /// <returns></returns>
    public async Task WriteAsync(LogMessage logMsg, bool flush)
    {
        //获取自定义参数
        var loggingMonitor = logMsg.Context?.Get("loggingMonitor")?.ToString();

        // Messages without the monitor context value are ignored entirely, so ordinary log lines
        // produce no record.
        if (loggingMonitor != null)
        {
            var logMonitor = JsonConvert.DeserializeObject<LogMonitor>(loggingMonitor);
            // A monitor that carries a Validation result is skipped, so requests that failed
            // validation write nothing; a null deserialization result is skipped too.
            if (logMonitor != null && logMonitor.Validation == null)
            {
                string account = "";
                string realName = "";
                string userId = "";
                string tenantId = "";

                string realIPv4 = "";//远程IPv4地址
                string location = "";//地区
                decimal longitude = decimal.Zero;//经度
                decimal latitude = decimal.Zero;//纬度
                string browser = "";//浏览器
                string os = "";//操作系统

                //获取身份认证信息
                if (logMonitor.AuthorizationClaims != null)
                {
                    // Claims are matched by exact type name. If a type appears more than once the
                    // last one wins, and missing claims keep the empty defaults, which later
                    // become 0 for CreateBy and TenantId.
                    foreach (var claim in logMonitor.AuthorizationClaims)
                    {
                        if (claim.Type == "Account")
                        {
                            account = claim.Value;
                        }
                        if (claim.Type == "RealName")
                        {
                            realName = claim.Value;
                        }
                        if (claim.Type == "TenantId")
                        {
                            tenantId = claim.Value;
                        }
                        if (claim.Type == "UserId")
                        {
                            userId = claim.Value;
                        }
                    }
                }

                //获取ip地址信息
                realIPv4 = logMonitor.RemoteIPv4;
                (location, longitude, latitude) = GetIpAddress(realIPv4);

                //解析User-Agent
                //原始值：Apifox/1.0.0 (https://apifox.com)
                var clientInfo = Parser.GetDefault().Parse(logMonitor.UserAgent ?? string.Empty);
                // Missing version parts render as empty, e.g. "Other . / Other" when the agent
                // string is missing or not recognised.
                browser = $"{clientInfo.UA.Family} {clientInfo.UA.Major}.{clientInfo.UA.Minor} / {clientInfo.Device.Family}";
                // Example: OS family Windows, Major 10 and a null Minor give "Windows 10 ", since
                // the null minor formats as empty.
                os = $"{clientInfo.OS.Family} {clientInfo.OS.Major} {clientInfo.OS.Minor}";

                // Only the branch selection and writes below are guarded here; GetIpAddress
                // catches its own errors, while exceptions from deserialization or User-Agent
                // parsing above are not caught in this method.
                try
                {
                    // Exception logging takes precedence: an exception on either the log message
                    // or the monitor sends the entry here even for userInfo or logout, and the
                    // method returns before the delay below.
                    if (logMsg.Exception != null || logMonitor.Exception != null)
                    {
                        #region 写入异常日志
                        using var scope = _scopeFactory.CreateScope();
                        var logClient = scope.ServiceProvider.GetService<ILogClient>();
                        if (logClient != null)
                        {
                            // RequestParam serializes only the first parameter's value, so
                            // parameters [input, id] store just input, and it is null when there
                            // are none. CreateBy and TenantId use long.Parse, so a non-numeric
                            // claim throws FormatException; the catch below logs it and no record
                            // is written.
                            WriteExceptionLogRequest request = new()
                            {
                                ControllerName = logMonitor.ControllerName,
                                ActionName = logMonitor.ActionTypeName,
                                DisplayTitle = logMonitor.DisplayTitle,
                                Status = logMonitor.ReturnInformation?.HttpStatusCode.ToString(),

                                RemoteIp = realIPv4,
                                Location = location,
                                Longitude = longitude,
                                Latitude = latitude,
                                Browser = browser,
                                Os = os,
                                Elapsed = logMonitor.TimeOperationElapsedMilliseconds,
                                LogDateTime = logMsg.LogDateTime,

                                //身份认证信息
                                Account = account,
                                RealName = realName,

                                //请求信息
                                HttpMethod = logMonitor.HttpMethod,
                                RequestUrl = logMonitor.RequestUrl,
                                RequestParam = !(logMonitor.Parameters != null && logMonitor.Parameters.Count() > 0) ? null : JsonConvert.SerializeObject(logMonitor.Parameters.First().Value),
                                ReturnResult = logMonitor.ReturnInformation == null ? null : JsonConvert.SerializeObject(logMonitor.ReturnInformation),

                                //日志信息
                                EventId = logMsg.EventId.Id,
                                ThreadId = logMsg.ThreadId,
                                TraceId = logMsg.TraceId,
                                Exception = JsonConvert.SerializeObject(logMonitor.Exception),
                                Message = logMsg.Message,

                                //基本信息
                                CreateBy = string.IsNullOrWhiteSpace(userId) ? 0 : long.Parse(userId),
                                TenantId = string.IsNullOrWhiteSpace(tenantId) ? 0 : long.Parse(tenantId),
                                LogLevel = logMsg.LogLevel,
                            };
                            // Awaited inside the scope, so the client is not disposed while the
                            // write is still running.
                            await logClient.WriteAsync(request);
                        }
                        #endregion
                        return;
                    }
                    else
                    {
                        // The branch is chosen by ActionName, while the stored ActionName field
                        // takes ActionTypeName. Visit records omit the request, return and
                        // exception details that the other two record types carry.
                        if (logMonitor.ActionName == "userInfo" || logMonitor.ActionName == "logout")
                        {
                            #region 写入访问日志
                            using var scope = _scopeFactory.CreateScope();
                            var logClient = scope.ServiceProvider.GetService<ILogClient>();
                            if (logClient != null)
                            {
                                WriteVisitLogRequest request = new()
                                {
                                    ControllerName = logMonitor.ControllerName,
                                    ActionName = logMonitor.ActionTypeName,
                                    DisplayTitle = logMonitor.DisplayTitle,
                                    Status = logMonitor.ReturnInformation?.HttpStatusCode.ToString(),

                                    RemoteIp = realIPv4,
                                    Location = location,
                                    Longitude = longitude,
                                    Latitude = latitude,
                                    Browser = browser,
                                    Os = os,
                                    Elapsed = logMonitor.TimeOperationElapsedMilliseconds,
                                    LogDateTime = logMsg.LogDateTime,

                                    //身份认证信息
                                    Account = account,
                                    RealName = realName,

                                    //基本信息
                                    CreateBy = string.IsNullOrWhiteSpace(userId) ? 0 : long.Parse(userId),
                                    TenantId = string.IsNullOrWhiteSpace(tenantId) ? 0 : long.Parse(tenantId),
                                    LogLevel = logMsg.LogLevel,
                                };
                                await logClient.WriteAsync(request);
                            }
                            #endregion
                            return;
                        }
                        else
                        {
                            using var scope = _scopeFactory.CreateScope();
                            var configClient = scope.ServiceProvider.GetService<IConfigClient>();
                            // When IConfigClient is not registered the flag defaults to false, so
                            // no operation record is written.
                            var operationLogEnabled = configClient != null ? await configClient.GetConfigValueAsync<bool>("sys_oplog") : false;//获取系统配置操作日志配置值
                            if (operationLogEnabled)
                            {
                                #region 写入操作日志
                                // Resolved from the same scope as the config client, so both are
                                // disposed together when this block is left.
                                var logClient = scope.ServiceProvider.GetService<ILogClient>();
                                if (logClient != null)
                                {
                                    WriteOperationLogRequest request = new()
                                    {
                                        ControllerName = logMonitor.ControllerName,
                                        ActionName = logMonitor.ActionTypeName,
                                        DisplayTitle = logMonitor.DisplayTitle,
                                        Status = logMonitor.ReturnInformation?.HttpStatusCode.ToString(),

                                        RemoteIp = realIPv4,
                                        Location = location,
                                        Longitude = longitude,
                                        Latitude = latitude,
                                        Browser = browser,
                                        Os = os,
                                        Elapsed = logMonitor.TimeOperationElapsedMilliseconds,
                                        LogDateTime = logMsg.LogDateTime,

                                        //身份认证信息
                                        Account = account,
                                        RealName = realName,

                                        //请求信息
                                        HttpMethod = logMonitor.HttpMethod,
                                        RequestUrl = logMonitor.RequestUrl,
                                        RequestParam = !(logMonitor.Parameters != null && logMonitor.Parameters.Count() > 0) ? null : JsonConvert.SerializeObject(logMonitor.Parameters.First().Value),
                                        ReturnResult = logMonitor.ReturnInformation == null ? null : JsonConvert.SerializeObject(logMonitor.ReturnInformation),

                                        //日志信息
                                        EventId = logMsg.EventId.Id,
                                        ThreadId = logMsg.ThreadId,
                                        TraceId = logMsg.TraceId,
                                        Exception = logMonitor.Exception == null ? null : JsonConvert.SerializeObject(logMonitor.Exception),
                                        Message = logMsg.Message,

                                        //基本信息
                                        CreateBy = string.IsNullOrWhiteSpace(userId) ? 0 : long.Parse(userId),
                                        TenantId = string.IsNullOrWhiteSpace(tenantId) ? 0 : long.Parse(tenantId),
                                        LogLevel = logMsg.LogLevel,
                                    };
                                    await logClient.WriteAsync(request);
                                }
                                #endregion
                            }
                        }
                    }

                    //确保写入总线
                    await Task.Delay(50);
                }
                catch (Exception ex)
                {
                    // Errors are logged rather than rethrown, so a failed write does not propagate
                    // into the logging pipeline. The delay above is reached only when the
                    // operation-log branch runs, whether or not the setting is on, because the
                    // other two branches return first.
                    _logger.LogError(ex, ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// ip2地址
    /// </summary>
    /// <param name="ip"></param>
    /// <returns></returns>
    internal static (string location, decimal longitude, decimal latitude) GetIpAddress(string ip)
    {
        // Any failure in the lookup, such as an address IpTool cannot handle, falls through to the
        // ("未知", 0, 0) result below.
        try
        {
            var info = IpTool.Search(ip);
            var parts = new List<string>() { info.Country, info.Province, info.City, info.NetworkOperator };
            // Fields equal to "0" are dropped before joining. Example: Country A, Province 0, City
            // B and operator C give "A|B|C".
            var location = string.Join("|", parts.Where(it => it != "0").ToList());
            // The lookup's coordinates are converted to decimal, with a null coordinate becoming
            // 0.
            decimal longitude = (decimal)(info?.Longitude ?? 0);//经度
            decimal latitude = (decimal)(info?.Latitude ?? 0);//纬度
            return (location, longitude, latitude);
        }
        catch
        {

        }
        // Reached only when the lookup threw; callers then store 未知 with zero coordinates.
        return ("未知", 0, 0);
    }

    /// <summary>
    /// 释放
    /// </summary>
    public void Dispose()
    {
    }
}
