using Rendanix.Model;
using Rendanix.Model.Request;

namespace Rendanix.Service;

/// <summary>
/// Contract for writing the four log kinds and removing old entries; the WriteAsync overloads are
/// chosen by request type, so each log kind needs its own request class to stay distinct.
/// </summary>
public interface ILogService : IService
{
    /// <summary>
    /// 异常日志
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    Task<bool> WriteAsync(WriteExceptionLogRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 访问日志
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    Task<bool> WriteAsync(WriteVisitLogRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 操作日志
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    Task<bool> WriteAsync(WriteOperationLogRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 差异日志
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    Task<bool> WriteAsync(WriteDiffLogRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 清理日志
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<bool> CleanupAsync(CancellationToken cancellationToken = default);
}
