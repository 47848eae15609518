/*
 * Carries one visit log's fields as plain properties; WriteOperationLogRequest and
 * WriteExceptionLogRequest inherit them, and the example host sets only controller, action,
 * account and time.
 */
using Microsoft.Extensions.Logging;

namespace Rendanix.Model.Request;

/// <summary>
/// A visit log: who called which action, from where and with what client.
/// </summary>
public class WriteVisitLogRequest
{
    public string ControllerName { get; set; }

    public string ActionName { get; set; }

    public string DisplayTitle { get; set; }

    public string Status { get; set; }

    public string RemoteIp { get; set; }

    public string Location { get; set; }

    public decimal Longitude { get; set; }

    public decimal Latitude { get; set; }

    public string Browser { get; set; }

    public string Os { get; set; }

    public long Elapsed { get; set; }

    public DateTime LogDateTime { get; set; }

    public string Account { get; set; }

    public string RealName { get; set; }

    public long CreateBy { get; set; }

    public long TenantId { get; set; }

    /// <summary>
    /// The type comes from Microsoft.Extensions.Logging, which is why this file imports that
    /// namespace.
    /// </summary>
    public LogLevel LogLevel { get; set; }
}
