namespace Rendanix.Model.Request;

/// <summary>
/// An operation log: the visit's fields, the request and its result, and the log entry.
/// </summary>
public class WriteOperationLogRequest : WriteVisitLogRequest
{
    public string HttpMethod { get; set; }

    public string RequestUrl { get; set; }

    public string RequestParam { get; set; }

    public string ReturnResult { get; set; }

    public int EventId { get; set; }

    public int ThreadId { get; set; }

    public string TraceId { get; set; }

    public string Exception { get; set; }

    public string Message { get; set; }
}
