/*
 * Sends file operations through BaseClient. These are paging, single and multiple uploads, Base64
 * download, lookups and deletes. Each call hands BaseClient two delegates: one calls the
 * in-process IFileService, and the other sends an HTTP request to an endpoint under "file/".
 * BaseClient decides which delegate runs, so this class only shapes requests and replies. Reads go
 * through GetAsync with a typed Response payload, and deletes go through SetAsync and resolve to a
 * bool.
 */
using Rendanix.Model;
using Rendanix.Model.Request;
using Furion.Extensions;
using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.Net.Http;

namespace Rendanix.Service
{
    /// <summary>
    /// The "file" module string equals Constant.FileModule and is handed to BaseClient together
    /// with the provider.
    /// </summary>
    public class DefaultFileClient(IServiceProvider provider) : BaseClient<IFileService>(provider, "file"), IFileClient
    {
        #region 文件上传下载

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<PagedList<FileItem>> GetPageAsync(PageFileRequest request, CancellationToken cancellationToken = default)
        {
            // Paging filters travel as query-string values on a GET, so every filter field in
            // PageFileRequest must be representable in a query string.
            return this.GetAsync(service => service.GetPageAsync(request), baseUri => SendAsAsync<Response<PagedList<FileItem>>>(HttpMethod.Get, "file/page", query: request, cancellationToken: cancellationToken));
        }

        /// <inheritdoc/>
        public Task<IFileItem> WriteAsync(FileUploadRequest request, CancellationToken cancellationToken = default)
        {
            // The request goes out twice on the HTTP path: once as the body and once as its single
            // File in the files list. This lets form fields and the upload travel together.
            return this.GetAsync(service => service.WriteAsync(request), baseUri => SendAsAsync<Response<IFileItem>>(HttpMethod.Post, "file/uploadFile", body: request, files: new List<IFormFile>() { request.File }, cancellationToken: cancellationToken));
        }

        /// <inheritdoc/>
        public Task<IFileItem> WriteAsync(UploadFileRequest request, CancellationToken cancellationToken = default)
        {
            // Here the content is already Base64 inside the request, so no files list is attached.
            return this.GetAsync(service => service.WriteAsync(request), baseUri => SendAsAsync<Response<IFileItem>>(HttpMethod.Post, "file/uploadFileFromBase64", body: request, cancellationToken: cancellationToken));
        }

        /// <inheritdoc/>
        public Task<IEnumerable<IFileItem>> WriteAsync(UploadFilesRequest request, CancellationToken cancellationToken = default)
        {
            // The whole Files collection is attached as it stands, so an empty collection sends
            // only the body.
            return this.GetAsync(service => service.WriteAsync(request), baseUri => SendAsAsync<Response<IEnumerable<IFileItem>>>(HttpMethod.Post, "file/uploadFiles", body: request, files: request.Files, cancellationToken: cancellationToken));
        }

        /// <inheritdoc/>
        public Task<byte[]> ReadBytesAsync(string url, CancellationToken cancellationToken = default)
        {
            return this.GetAsync(service => service.ReadBytesAsync(url, cancellationToken), async baseUri =>
            {
                // The remote endpoint returns the file as a Base64 string, not raw bytes, so the
                // reply is read as Response<string>.
                var response = await SendAsAsync<Response<string>>(HttpMethod.Get, "file/downloadFileBase64", query: new { url }, cancellationToken: cancellationToken);
                // Type, Code and Message are copied so that BaseClient sees the same status on the
                // rebuilt byte response.
                var result = new Response<byte[]> { Type = response.Type, Code = response.Code, Message = response.Message };
                // Bytes are decoded only when the reply is successful and its string is not blank;
                // otherwise Result is null. For example, "AQID" decodes to the three bytes 1, 2,
                // 3.
                result.Result = (response?.IsSuccessful == true && !string.IsNullOrWhiteSpace(response.Result)) ? Convert.FromBase64String(response.Result) : null;
                return result;
            });
        }

        /// <summary>
        /// 获取文件
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取文件")]
        public Task<IFileItem> GetFileAsync(GetRequest request, CancellationToken cancellationToken = default)
        {
            return this.GetAsync(service => service.GetFileAsync(request), baseUri => SendAsAsync<Response<IFileItem>>(HttpMethod.Get, "file/file", query: request, cancellationToken: cancellationToken));
        }

        /// <summary>
        /// 根据关联查询附件
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("根据关联查询附件")]
        public Task<IEnumerable<IFileItem>> GetRelationFilesAsync(RelationQueryRequest request, CancellationToken cancellationToken = default)
        {
            return this.GetAsync(service => service.GetRelationFilesAsync(request), baseUri => SendAsAsync<Response<IEnumerable<IFileItem>>>(HttpMethod.Get, "file/relationFiles", query: request, cancellationToken: cancellationToken));
        }

        /// <inheritdoc/>
        public Task<bool> DeleteByIdAsync(long id, CancellationToken cancellationToken = default)
        {
            // The id travels as a query value on a DELETE. The untyped Response carries only
            // status, which SetAsync turns into the bool result.
            return SetAsync(service => service.DeleteByIdAsync(id), baseUri => SendAsAsync<Response>(HttpMethod.Delete, "file/deleteById", query: new { id }, cancellationToken: cancellationToken));
        }

        /// <inheritdoc/>
        public Task<bool> DeleteByUrlAsync(string url, CancellationToken cancellationToken = default)
        {
            // The url goes into the query string as given, so it is URL-encoded along with the
            // other query values.
            return SetAsync(service => service.DeleteByUrlAsync(url), baseUri => SendAsAsync<Response>(HttpMethod.Delete, "file/deleteByUrl", query: new { url }, cancellationToken: cancellationToken));
        }
        #endregion

        #region Privates

        /// <summary>
        /// Turns uploaded form files into pairs of content bytes and original file name. When
        /// HasVal reports no files, it returns null rather than an empty array.
        /// </summary>
        private (byte[] Bytes, string FileName)[] GetFiles(IEnumerable<IFormFile> files)
        {
            (byte[] Bytes, string FileName)[] bytes = null;
            if (files.HasVal())
            {
                bytes = files.Select(f => (f.ToByteArray(), f.FileName)).ToArray();
            }
            return bytes;
        }

        #endregion
    }
}
