using Rendanix.Model.Request;
using Furion.DependencyInjection;

namespace Rendanix.Service
{
    /// <summary>
    /// 日志客户端接口
    /// </summary>
    public interface ILogClient : IClient, ITransient, IPrivateDependency
    {
        /// <summary>
        /// 增加差异日志
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> WriteAsync(WriteDiffLogRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 增加异常日志
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> WriteAsync(WriteExceptionLogRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 增加操作日志
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> WriteAsync(WriteOperationLogRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 增加访问日志
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> WriteAsync(WriteVisitLogRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 执行日志清理
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> CleanupAsync(CancellationToken cancellationToken = default);
    }
}
