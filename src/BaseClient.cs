/*
 * Lets a client call a service either in-process or over the network, choosing the route on each
 * call. The constructor resolves an optional local TService, a CAP publisher, an HTTP remote
 * service and a logger, and fixes a base address from configuration or the current request. Read
 * calls (GetAsync) use the local service when it is registered and otherwise hand the base address
 * to a remote delegate. Write calls (SetAsync) try the local service, then a CAP event, then the
 * remote delegate. Remote failures are logged and turned into default or false, and SendAsAsync
 * builds the HTTP request that remote delegates can use.
 */
using Rendanix.Model;
using DotNetCore.CAP;
using Furion;
using Furion.DependencyInjection;
using Furion.Extensions;
using Furion.HttpRemote;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

namespace Rendanix.Service
{
    /// <summary>
    ///     服务客户端
    /// </summary>
    public abstract class BaseClient<TService> : IClient, ITransient where TService : IService
    {
        /// <summary>
        /// Cached base address ending in a slash. GetBaseUri sets it once during construction, and
        /// it is the root for every relative request URI.
        /// </summary>
        private Uri _baseUri;
        private readonly TService _service;
        private readonly ILogger _logger;
        private readonly ICapPublisher _publisher;
        private readonly IHttpRemoteService _httpRemoteService;

        public BaseClient(IServiceProvider provider, string localPath = "")
        {
            // GetService returns null when no TService is registered in this process, which is
            // what switches GetAsync and SetAsync to their event or remote routes.
            _service = provider.GetService<TService>();
            _httpRemoteService = provider.GetService<IHttpRemoteService>();
            _logger = provider.GetService<ILogger<BaseClient<TService>>>();
            _publisher = provider.GetService<ICapPublisher>();
            // This runs in the constructor, so creating a client with no Host setting outside an
            // HTTP request throws, even when a local service exists.
            _baseUri = GetBaseUri(localPath);
        }

        protected async Task<T> GetAsync<T>(Func<TService, Task<T>> local, Func<Uri, Task<Response<T>>> remoting)
        {
            if (_service is not null)
            {
                // Local calls are awaited without a try/catch, so their exceptions reach the
                // caller, unlike the remote branch below.
                return await local(_service);
            }
            else if (_baseUri is not null && remoting is not null)
            {
                Response<T> response = null;
                try
                {
                    response = await remoting(_baseUri);
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, ex.Message);
                }

                // A thrown call and an unsuccessful response look the same to the caller: both
                // yield default(T), such as null for a list or 0 for an int.
                return response is not null && response.IsSuccessful ? response.Result : default;
            }

            return default;
        }

        protected async Task<bool> GetAsync(Func<TService, Task<bool>> local, Func<Uri, Task<Response>> remoting)
        {
            if (_service is not null)
            {
                return await local(_service);
            }
            else if (_baseUri is not null && remoting is not null)
            {
                Response response = null;
                try
                {
                    response = await remoting(_baseUri);
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, ex.Message);
                }

                return response is not null && response.IsSuccessful;
            }

            return false;
        }

        protected async Task<bool> SetAsync(Func<TService, Task<bool>> local, Func<ICapPublisher, Task> pushEvent, Func<Uri, Task<Response>> remoting)
        {
            if (_service is not null)
            {
                // Order of preference is the local service first, then a CAP event if both a
                // publisher and pushEvent exist, and only then the HTTP call. At most one route
                // runs per call.
                return await local(_service);
            }
            else if (_publisher is not null && pushEvent is not null)
            {
                var result = false;

                try
                {
                    await pushEvent(_publisher);
                    // True means the event was handed to the publisher without an exception, not
                    // that any subscriber has handled it.
                    result = true;
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, ex.Message);

                    result = false;
                }

                return result;
            }
            else if (_baseUri is not null && remoting is not null)
            {
                Response response = null;
                try
                {
                    response = await remoting(_baseUri);
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, ex.Message);
                }

                return response is not null && response.IsSuccessful;
            }

            return false;
        }

        protected Task<bool> SetAsync(Func<TService, Task<bool>> local, Func<ICapPublisher, Task> pushEvent)
        {
            // Passing null for remoting means this overload returns false when neither a local
            // service nor a publisher is available.
            return SetAsync(local, pushEvent, null);
        }

        protected Task<bool> SetAsync(Func<TService, Task<bool>> local, Func<Uri, Task<Response>> remoting)
        {
            // With pushEvent null the event branch is skipped, so this overload goes straight from
            // the local service to HTTP.
            return SetAsync(local, null, remoting);
        }

        /// <summary>
        ///     获取事件ID
        /// </summary>
        /// <param name="eventId"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        protected string GetEventId(string eventId)
        {
            if (string.IsNullOrWhiteSpace(eventId))
            {
                throw new ArgumentNullException(nameof(eventId));
            }

            // 清除前后的斜线、冒号 允许像Url那样自由配置，斜线和冒号会自动转换为冒号 如:order/event/test
            // For example " /order//event\test/ " becomes "order:event:test".
            return Regex.Replace(eventId.Trim(' ', '/', '\\', ':'), @"[/\\:]+", ":");
        }

        protected Task<TResponse> SendAsAsync<TResponse>(HttpMethod method,
            string relativeUri,
            object path = default,
            object query = default,
            object body = default,
            object headers = default,
            IEnumerable<IFormFile> files = default,
            string contentType = "application/json",
            Encoding encoding = default,
            CancellationToken cancellationToken = default)
        {
            // A null encoding falls back to UTF-8, which is then used for the content encoding and
            // for a non-multipart body.
            encoding = encoding ?? Encoding.UTF8;

            // Files force a multipart body, overriding the caller's contentType. Each file part
            // keeps its own ContentType below.
            if (files.HasVal()) contentType = "multipart/form-data";

            // 构建地址
            var builder = HttpRequestBuilder.Create(method, new Uri(_baseUri, relativeUri))
                .SetContentType(contentType)
                .SetContentEncoding(encoding);

            // 配置路径参数
            if (path.HasVal()) builder.WithPathParameters(path);

            // 配置查询参数
            if (query.HasVal()) builder.WithQueryParameters(query);

            // Headers of the incoming request are applied first, then the explicit headers
            // argument. Outside a request, or when it has no headers, only the explicit ones are
            // applied.
            if (App.HttpContext is not null && App.HttpContext.Request is not null
                && App.HttpContext.Request.Headers is not null && App.HttpContext.Request.Headers.Count > 0)
            {
                //加载请求headers
                builder.WithHeaders(App.HttpContext.Request.Headers);
            }

            // 配置请求头
            if (headers.HasVal()) builder.WithHeaders(headers, includeProperties: true);

            // 配置 Body
            if (files.HasVal())
            {
                builder.SetMultipartContent(multipart =>
                {
                    // 处理表单提交
                    foreach (var file in files)
                    {
                        // Each file goes as its bytes with its field name, file name and content type.
                        multipart.AddFileAsByteArray(file.ToByteArray(), file.Name, file.FileName, contentType: file.ContentType);
                    }

                    // Besides the files, each non-null body property becomes a form field named by
                    // its key. Values that are files are left out, as are generic values whose
                    // type arguments implement IFormFile, such as a List<IFormFile>.
                    if (body.HasVal())
                    {
                        foreach (var kvp in body.ToDictionary())
                        {
                            if (kvp.Value is null) continue;

                            // 如果是文件，则跳过
                            if (kvp.Value is IFormFile) continue;

                            // 判断是否为 IFormCollection，如果是则跳过
                            var type = kvp.Value.GetType();
                            if (type.IsGenericType && type.GenericTypeArguments.Any(t => t.Implemented<IFormFile>())) continue;

                            multipart.AddFormItem(kvp.Value, kvp.Key);
                        }
                    }
                });
            }
            else if (body.HasVal())
            {
                // Without files, the whole body object is set as the request content with the
                // given contentType and encoding.
                builder.SetContent(body, contentType, encoding);
            }

            // 发送请求
            return _httpRemoteService.SendAsAsync<TResponse>(builder, cancellationToken);
        }

        /// <summary>
        ///     获取请求地址
        /// </summary>
        /// <param name="localPath">本地服务路径</param>
        /// <returns></returns>
        private Uri GetBaseUri(string localPath = "")
        {
            if (_baseUri is null)
            {
                var host = App.GetConfig<string>("Host", true);
                Uri baseUri = null;
                if (!string.IsNullOrWhiteSpace(host))
                {
                    baseUri = new Uri(host);
                }

                if (baseUri is null && App.HttpContext is not null)
                {
                    var requestUrl = App.HttpContext.Request.GetRequestUrlAddress();

                    if (!string.IsNullOrWhiteSpace(requestUrl))
                    {
                        //http://localhost/api/v1/test?a=123&id=2
                        var url = new Uri(requestUrl);

                        baseUri = new Uri(url.GetComponents(UriComponents.SchemeAndServer, UriFormat.SafeUnescaped));
                    }
                }

                if (baseUri is null)
                {
                    throw new Exception("The request is not initiated from an HTTP request; the value of Host must be configured first");
                }

                if (baseUri is not null && !string.IsNullOrWhiteSpace(localPath))
                {
                    baseUri = new Uri(baseUri, $"/{localPath.Trim('/', '\\', ' ', '　')}/");
                }

                _baseUri = baseUri;
            }

            return _baseUri;
        }
    }
}
