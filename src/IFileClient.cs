using Rendanix.Model;
using Rendanix.Model.Request;
using Furion.DependencyInjection;
using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.Threading;

namespace Rendanix.Service
{
    /// <summary>
    /// 文件客户端接口
    /// </summary>
    public interface IFileClient : IClient, ITransient, IPrivateDependency
    {
        #region 文件上传下载
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<PagedList<FileItem>> GetPageAsync(PageFileRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 上传文件并保存到本地
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IFileItem> WriteAsync(FileUploadRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 上传Base64文件并保存到本地
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IFileItem> WriteAsync(UploadFileRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 上传多个文件并保存到本地
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IFileItem>> WriteAsync(UploadFilesRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 根据文件URL获取文件字节数组
        /// </summary>
        /// <param name="url"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<byte[]> ReadBytesAsync(string url, CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取文件
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取文件")]
        Task<IFileItem> GetFileAsync(GetRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 根据关联查询附件
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("根据关联查询附件")]
        Task<IEnumerable<IFileItem>> GetRelationFilesAsync(RelationQueryRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 根据文件Id删除文件
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> DeleteByIdAsync(long id, CancellationToken cancellationToken = default);

        /// <summary>
        /// 根据Url删除文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> DeleteByUrlAsync(string url, CancellationToken cancellationToken = default);

        #endregion
    }
}
