/*
 * Runs as an EmbedIO module at the site root. Requests whose path starts with a configured prefix
 * are forwarded to that prefix's backend URL, and the backend's status, headers and body are
 * copied back. Requests matching no prefix but naming a whitelisted front-end route get index.html
 * from the web root, so client-side routing can take over; other requests pass on to later
 * modules. HandleProxyRequest builds the target URL, takes a pooled HttpClient per backend, then
 * calls CopyRequestHeaders, CopyRequestBody and CopyResponse in that order. Proxy failures become
 * 502 JSON bodies and other errors 500.
 */
using EmbedIO;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace RenbeRen.LoginPlugin.Services
{
    /// <summary>
    /// 代理模块 - 按配置的前缀将请求转发到对应的后端服务
    /// 支持 SPA 路由回退：当请求前端路由路径时，返回 index.html
    /// </summary>
    public class ProxyModule : WebModuleBase
    {
        // HttpClient 对象池：按 targetBase 缓存复用
        // HttpClient 是线程安全的，多次请求复用同一个实例避免端口耗尽
        private readonly ConcurrentDictionary<string, HttpClient> _clientPool = new();

        // 代理配置：前缀 -> 目标URL
        private readonly Dictionary<string, string> _proxyConfigs;

        // web静态文件根目录（用于读取index.html）
        private readonly string _wwwRoot;

        // SPA路由列表（这些路由返回index.html）
        private readonly HashSet<string> _spaRoutes;

        /// <summary>
        /// The three collections are stored by reference, so later changes by the caller are seen
        /// here; base("/") mounts the module at the root so it sees every path.
        /// </summary>
        public ProxyModule(
            Dictionary<string, string> proxyConfigs,
            string wwwRoot,
            HashSet<string> spaRoutes)
            : base("/")
        {
            _proxyConfigs = proxyConfigs;
            _wwwRoot = wwwRoot;
            _spaRoutes = spaRoutes;
        }

        // 不是最终处理器，允许后续中间件处理
        public override bool IsFinalHandler => false;

        /// <summary>
        /// Prefixes are tried in dictionary order and matched by whole segment: with prefix "api",
        /// "/api" and "/api/users" match but "/api2" does not. Proxy matches win over SPA routes,
        /// and a request matching neither returns without writing a response.
        /// </summary>
        protected override async Task OnRequestAsync(IHttpContext context)
        {
            try
            {
                string path = context.RequestedPath;

                // 检查是否匹配代理前缀
                foreach (var proxyPrefix in _proxyConfigs.Keys)
                {
                    string normalizedPrefix = "/" + proxyPrefix;
                    if (path == normalizedPrefix || path.StartsWith(normalizedPrefix + "/"))
                    {
                        await HandleProxyRequest(context, proxyPrefix);
                        return;
                    }
                }

                // SPA路由回退：如果请求的是前端路由路径，返回index.html
                if (IsSpaRoute(path))
                {
                    await HandleSpaRoute(context, path);
                    return;
                }
            }
            catch (Exception ex)
            {
                // HandleProxyRequest turns its own failures into 502s, so this 500 path mostly
                // catches SPA handling errors and failures while sending those error responses.
                await HandleException(context, ex);
            }
        }

        /// <summary>
        /// 处理SPA前端路由 - 返回index.html供前端路由处理
        /// 只处理GET、HEAD和OPTIONS请求
        /// </summary>
        private async Task HandleSpaRoute(IHttpContext context, string path)
        {
            // OPTIONS预检请求处理
            if (context.Request.HttpMethod == "OPTIONS")
            {
                // Preflight requests get a 204 with CORS headers allowing every origin and header,
                // which the browser may cache for 86,400 seconds (one day).
                context.Response.StatusCode = 204;
                context.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                context.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE, OPTIONS, PATCH");
                context.Response.Headers.Add("Access-Control-Allow-Headers", "*");
                context.Response.Headers.Add("Access-Control-Max-Age", "86400");
                return;
            }

            // 只处理GET请求（HEAD也允许）
            if (context.Request.HttpMethod != "GET" && context.Request.HttpMethod != "HEAD")
                return;

            Console.WriteLine($"[{DateTime.Now:HH:mm:ss}] SPA_ROUTE {path}");

            // 读取index.html
            string indexPath = Path.Combine(_wwwRoot, "index.html");
            // A missing index.html yields a plain-text 404 instead of falling through to later
            // modules.
            if (File.Exists(indexPath))
            {
                string content;
                using (var reader = new StreamReader(indexPath, Encoding.UTF8))
                {
                    content = await reader.ReadToEndAsync();
                }

                context.Response.StatusCode = 200;
                context.Response.ContentType = "text/html";
                // These cache headers make the browser fetch index.html again on each visit
                // instead of reusing a stored copy.
                context.Response.Headers.Add("Cache-Control", "no-cache, no-store, must-revalidate");
                await context.SendStringAsync(content, "text/html", Encoding.UTF8);
            }
            else
            {
                context.Response.StatusCode = 404;
                await context.SendStringAsync("index.html not found", "text/plain", Encoding.UTF8);
            }
        }

        /// <summary>
        /// 判断是否是SPA前端路由
        /// 排除：静态资源（图片、CSS、JS等）、API请求、代理请求
        /// </summary>
        private bool IsSpaRoute(string path)
        {
            // 根路径返回index.html
            if (string.IsNullOrEmpty(path) || path == "/")
                return true;

            // 排除API请求
            if (path.StartsWith("/api/") || path.StartsWith("/dalvera-") ||
                path.StartsWith("/zuul-"))
                return false;

            // 排除静态资源文件（检查扩展名）
            string extension = Path.GetExtension(path);
            // A path ending in a listed static extension is excluded, so "/projects/plan.js" never
            // gets index.html; unlisted extensions fall through to the whitelist test.
            if (!string.IsNullOrEmpty(extension))
            {
                var staticExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                {
                    ".html", ".htm", ".css", ".js", ".jsx", ".ts", ".tsx",
                    ".json", ".png", ".jpg", ".jpeg", ".gif", ".svg", ".ico",
                    ".webp", ".woff", ".woff2", ".ttf", ".eot", ".otf"
                };
                if (staticExtensions.Contains(extension))
                    return false;
            }

            // 排除构建产物和静态目录
            if (path.StartsWith("/assets/") || path.StartsWith("/static/") ||
                path.StartsWith("/images/") || path.StartsWith("/fonts/") ||
                path.StartsWith("/css/") || path.StartsWith("/js/"))
                return false;

            // 只有在SPA路由白名单中的路径才返回index.html
            string firstPathSegment = path.TrimStart('/').Split('/')[0].ToLowerInvariant();
            // Only the first segment is compared, and it is lowercased: "/Projects/42/edit" checks
            // "projects". So _spaRoutes entries must be lowercase unless the set uses a
            // case-insensitive comparer.
            return _spaRoutes.Contains(firstPathSegment);
        }

        /// <summary>
        /// 处理代理请求
        /// </summary>
        private async Task HandleProxyRequest(IHttpContext context, string prefix)
        {
            try
            {
                // OPTIONS预检请求处理
                if (context.Request.HttpMethod == "OPTIONS")
                {
                    context.Response.StatusCode = 204;
                    context.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                    context.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE, OPTIONS, PATCH");
                    context.Response.Headers.Add("Access-Control-Allow-Headers", "*");
                    context.Response.Headers.Add("Access-Control-Max-Age", "86400");
                    return;
                }

                // 构建目标URL
                if (!_proxyConfigs.TryGetValue(prefix, out var targetBase))
                {
                    await SendErrorResponse(context, 404, "Unknown proxy prefix: " + prefix);
                    return;
                }

                // Example: with prefix "api" and target base "T/", a request for "/api/users?id=1"
                // gives targetPath "/users" and targetUrl "T/users?id=1". A bare "/api" becomes
                // "/". Url.Query keeps its leading "?", and it is empty when there is no query.
                var path = context.Request.Url.LocalPath;
                var targetPath = path.Substring(("/" + prefix).Length);
                
                if (string.IsNullOrEmpty(targetPath))
                    targetPath = "/";

                var query = context.Request.Url.Query;
                var targetUrl = targetBase.TrimEnd('/') + targetPath + query;

                Console.WriteLine($"[{DateTime.Now:HH:mm:ss}] PROXY {context.Request.HttpMethod} {path} -> {targetUrl}");

                // 获取或创建HttpClient（从对象池复用）
                var client = GetHttpClient(targetBase);

                // 创建目标请求
                var request = new HttpRequestMessage(
                    new HttpMethod(context.Request.HttpMethod),
                    targetUrl);

                // 复制请求头
                CopyRequestHeaders(context, request);

                // 复制请求体
                await CopyRequestBody(context, request);

                // 发送请求并处理响应
                using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    // ResponseHeadersRead lets SendAsync return once headers arrive, and
                    // CopyResponse then reads the body. Disposing the response frees the backend
                    // connection for reuse by the pooled client.
                    await CopyResponse(context, response);
                }
            }
            catch (Exception ex)
            {
                // Every failure lands here and is returned as a 502 with the exception message,
                // including the 30-second client timeout, an unreachable backend and a body copy
                // error.
                Console.WriteLine($"[ERROR] 代理请求失败: {ex.Message}");
                await SendErrorResponse(context, 502, "Proxy Error: " + ex.Message);
            }
        }

        /// <summary>
        /// 从对象池获取或创建HttpClient
        /// </summary>
        private HttpClient GetHttpClient(string targetBase)
        {
            // Keeps one HttpClient per distinct target base, created on first use and kept for the
            // module's lifetime. GetOrAdd may run the factory twice in a race, but only one result
            // is stored.
            return _clientPool.GetOrAdd(targetBase, _ =>
            {
                // Redirects are not followed, so 3xx responses and their Location headers go back
                // to the browser. With UseCookies off, Cookie headers pass through as plain
                // headers instead of going into a handler cookie jar.
                var handler = new HttpClientHandler
                {
                    UseProxy = false,
                    AllowAutoRedirect = false,
                    UseCookies = false
                };

                return new HttpClient(handler)
                {
                    Timeout = TimeSpan.FromSeconds(30)
                };
            });
        }

        /// <summary>
        /// 复制请求头
        /// </summary>
        private void CopyRequestHeaders(IHttpContext context, HttpRequestMessage request)
        {
            // Adds every header that ShouldCopyRequestHeader allows, without validation. Content
            // headers such as Content-Type are refused on a request's header collection, which is
            // why CopyRequestBody sets Content-Type on the content instead.
            foreach (var headerName in context.Request.Headers.AllKeys)
            {
                if (ShouldCopyRequestHeader(headerName))
                {
                    try
                    {
                        var values = context.Request.Headers.GetValues(headerName);
                        if (values != null)
                        {
                            foreach (var value in values)
                            {
                                request.Headers.TryAddWithoutValidation(headerName, value);
                            }
                        }
                    }
                    catch
                    {
                        // 忽略无法复制的头
                    }
                }
            }
        }

        /// <summary>
        /// 复制请求体
        /// </summary>
        private async Task CopyRequestBody(IHttpContext context, HttpRequestMessage request)
        {
            // A body is forwarded only for methods other than GET and HEAD that declare one. An
            // unknown length (-1) still passes this test, and an empty read leaves request.Content
            // null.
            if (context.Request.HasEntityBody && 
                context.Request.ContentLength64 != 0 && 
                context.Request.HttpMethod != "GET" && 
                context.Request.HttpMethod != "HEAD")
            {
                try
                {
                    if (context.Request.InputStream != null && context.Request.InputStream.CanRead)
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            // The body is buffered into a byte array, and the ByteArrayContent
                            // built from it supplies the Content-Length for the outgoing request.
                            await context.Request.InputStream.CopyToAsync(memoryStream);
                            var bytes = memoryStream.ToArray();

                            if (bytes.Length > 0)
                            {
                                request.Content = new ByteArrayContent(bytes);

                                var contentType = context.Request.ContentType;
                                if (!string.IsNullOrEmpty(contentType))
                                {
                                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[WARN] 复制请求体失败: {ex.Message}");
                    throw;
                }
            }
        }

        /// <summary>
        /// 复制响应
        /// </summary>
        private async Task CopyResponse(IHttpContext context, HttpResponseMessage proxyResponse)
        {
            // 复制状态码
            context.Response.StatusCode = (int)proxyResponse.StatusCode;

            // 复制响应头
            foreach (var header in proxyResponse.Content == null ? proxyResponse.Headers : proxyResponse.Headers.Concat(proxyResponse.Content.Headers))
            {
                // Response and content headers are merged, and a header with several values is
                // joined with ", " into one value.
                if (!ShouldSkipResponseHeader(header.Key))
                {
                    try
                    {
                        context.Response.Headers.Add(header.Key, string.Join(", ", header.Value));
                    }
                    catch
                    {
                        // 忽略无法添加的头
                    }
                }
            }

            // 添加CORS头
            if (context.Response.Headers["Access-Control-Allow-Origin"] == null)
                context.Response.Headers.Add("Access-Control-Allow-Origin", "*");

            // 复制响应体
            if (proxyResponse.Content != null)
            {
                // 设置Content-Type（须在写入响应体之前）
                if (proxyResponse.Content.Headers.ContentType != null)
                {
                    // Content-Type is skipped in the header copy and set here through ContentType
                    // instead, before any body bytes are written.
                    context.Response.ContentType = proxyResponse.Content.Headers.ContentType.ToString();
                }

                // The whole body is read into memory and written in one call; no length header is
                // copied, so EmbedIO decides how to frame it.
                var content = await proxyResponse.Content.ReadAsByteArrayAsync();
                await context.Response.OutputStream.WriteAsync(content, 0, content.Length);
            }
        }

        /// <summary>
        /// 判断是否应该复制请求头
        /// </summary>
        private bool ShouldCopyRequestHeader(string header)
        {
            // Host is left for HttpClient to derive from the target URL, and Content-Length is
            // left to come from the body content.
            var skipHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "Host", "Connection", "Content-Length"
            };
            return !skipHeaders.Contains(header);
        }

        /// <summary>
        /// 判断是否应该跳过响应头
        /// </summary>
        private bool ShouldSkipResponseHeader(string header)
        {
            // Transfer-Encoding, Connection and Content-Length describe the backend connection and
            // are left to EmbedIO's own response; Content-Type is set separately in CopyResponse.
            var skipHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "Transfer-Encoding", "Connection", "Content-Type", "Content-Length"
            };
            return skipHeaders.Contains(header);
        }

        /// <summary>
        /// 统一异常处理
        /// </summary>
        private async Task HandleException(IHttpContext context, Exception ex)
        {
            context.Response.StatusCode = 500;
            context.Response.ContentType = "application/json";

            var error = new
            {
                error = true,
                message = ex.Message,
                type = ex.GetType().Name,
                timestamp = DateTime.Now
            };

            var json = System.Text.Json.JsonSerializer.Serialize(error);
            await context.SendStringAsync(json, "application/json", System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// 发送错误响应
        /// </summary>
        private async Task SendErrorResponse(IHttpContext context, int statusCode, string message)
        {
            // Error bodies carry error true, the status code, the message and the local time; an
            // unknown prefix, for instance, gives code 404.
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = "application/json";

            var error = new
            {
                error = true,
                code = statusCode,
                message = message,
                timestamp = DateTime.Now
            };

            var json = System.Text.Json.JsonSerializer.Serialize(error);
            await context.SendStringAsync(json, "application/json", System.Text.Encoding.UTF8);
        }
    }
}
