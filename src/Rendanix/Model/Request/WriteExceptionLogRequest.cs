namespace Rendanix.Model.Request;

/// <summary>
/// An exception log, with the same fields as an operation log.
/// </summary>
public class WriteExceptionLogRequest : WriteOperationLogRequest
{
}
