// Stand-in for the EmbedIO web server library, which is not served here. A small working server on HttpListener
// with only the types and members that 010 calls: modules in order (Web API controllers, own modules, a static
// folder), each tried while the request is still unanswered; a request that no module answers gets a 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EmbedIO.Files;
using EmbedIO.Routing;
using EmbedIO.Utilities;
using EmbedIO.WebApi;

namespace EmbedIO
{
    public enum HttpVerbs { Any, Delete, Get, Head, Options, Patch, Post, Put }

    public interface IWebModule
    {
        string BaseRoute { get; }
        Task HandleRequestAsync(IHttpContext context);
    }

    public interface IHttpContext
    {
        HttpListenerRequest Request { get; }
        IHttpResponse Response { get; }
        /// <summary>The path below the base route of the module that handles the request.</summary>
        string RequestedPath { get; }
    }

    public interface IHttpResponse
    {
        int StatusCode { get; set; }
        string ContentType { get; set; }
        WebHeaderCollection Headers { get; }
        Stream OutputStream { get; }
    }

    public abstract class WebModuleBase : IWebModule
    {
        protected WebModuleBase(string baseRoute) { BaseRoute = baseRoute; }

        public string BaseRoute { get; }

        /// <summary>When true, the request counts as answered after this module, whatever it did.</summary>
        public abstract bool IsFinalHandler { get; }

        public async Task HandleRequestAsync(IHttpContext context)
        {
            await OnRequestAsync(context).ConfigureAwait(false);
            if (IsFinalHandler)
                ((HttpContext)context).Response.Answered = true;
        }

        protected abstract Task OnRequestAsync(IHttpContext context);
    }

    public static class HttpContextExtensions
    {
        public static async Task SendStringAsync(this IHttpContext context, string content, string contentType, Encoding encoding)
        {
            var bytes = encoding.GetBytes(content);
            context.Response.ContentType = contentType;
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
        }
    }

    internal sealed class HttpResponse : IHttpResponse
    {
        private readonly HttpListenerResponse _response;
        public HttpResponse(HttpListenerResponse response) { _response = response; }

        /// <summary>Set once a status or a body has been given.</summary>
        public bool Answered { get; set; }

        public int StatusCode { get => _response.StatusCode; set { _response.StatusCode = value; Answered = true; } }
        public string ContentType { get => _response.ContentType; set => _response.ContentType = value; }
        public WebHeaderCollection Headers => _response.Headers;
        public Stream OutputStream { get { Answered = true; return _response.OutputStream; } }
    }

    internal sealed class HttpContext : IHttpContext
    {
        public HttpContext(HttpListenerContext context)
        {
            Request = context.Request;
            Response = new HttpResponse(context.Response);
        }

        public HttpListenerRequest Request { get; }
        public HttpResponse Response { get; }
        IHttpResponse IHttpContext.Response => Response;
        public string RequestedPath { get; set; }
    }

    public class WebServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<IWebModule> _modules = new List<IWebModule>();

        public WebServer(string urlPrefix)
        {
            _listener.Prefixes.Add(urlPrefix.EndsWith("/") ? urlPrefix : urlPrefix + "/");
        }

        public WebServer WithModule(IWebModule module)
        {
            _modules.Add(module);
            return this;
        }

        public WebServer WithWebApi(string baseRoute, Action<WebApiModule> configure)
        {
            var module = new WebApiModule(baseRoute);
            configure(module);
            return WithModule(module);
        }

        public WebServer WithStaticFolder(string baseRoute, string fileSystemPath, bool isImmutable, Action<FileModule> configure)
        {
            var module = new FileModule(baseRoute, fileSystemPath);
            configure?.Invoke(module);
            return WithModule(module);
        }

        /// <summary>Serves requests until the server is disposed or the token is cancelled.</summary>
        public async Task RunAsync(CancellationToken cancellationToken = default)
        {
            _listener.Start();
            using (cancellationToken.Register(Dispose))
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext listenerContext;
                    try { listenerContext = await _listener.GetContextAsync().ConfigureAwait(false); }
                    catch (Exception) when (!_listener.IsListening) { break; }
                    catch (ObjectDisposedException) { break; }
                    _ = Task.Run(() => HandleAsync(listenerContext));
                }
            }
        }

        private async Task HandleAsync(HttpListenerContext listenerContext)
        {
            var context = new HttpContext(listenerContext);
            try
            {
                string path = listenerContext.Request.Url.AbsolutePath;
                foreach (var module in _modules)
                {
                    string baseRoute = module.BaseRoute.TrimEnd('/');
                    if (baseRoute.Length > 0 && path != baseRoute && !path.StartsWith(baseRoute + "/", StringComparison.OrdinalIgnoreCase))
                        continue;
                    context.RequestedPath = baseRoute.Length == 0 ? path : (path.Length == baseRoute.Length ? "/" : path.Substring(baseRoute.Length));
                    await module.HandleRequestAsync(context).ConfigureAwait(false);
                    if (context.Response.Answered)
                        break;
                }
                if (!context.Response.Answered)
                {
                    context.Response.StatusCode = 404;
                    await context.SendStringAsync("Not found", "text/plain", Encoding.UTF8).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                try { listenerContext.Response.StatusCode = 500; } catch (Exception) { }
                Console.WriteLine("[EmbedIO] " + ex.Message);
            }
            finally
            {
                try { listenerContext.Response.Close(); } catch (Exception) { }
            }
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }
    }
}

namespace EmbedIO.Routing
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RouteAttribute : Attribute
    {
        public RouteAttribute(HttpVerbs verb, string route) { Verb = verb; Route = route; }
        public HttpVerbs Verb { get; }
        public string Route { get; }
    }
}

namespace EmbedIO.WebApi
{
    public abstract class WebApiController
    {
        public IHttpContext HttpContext { get; internal set; }
    }

    /// <summary>Calls the controller method whose route and verb match; its result is sent as JSON.</summary>
    public class WebApiModule : WebModuleBase
    {
        private readonly List<(HttpVerbs Verb, string Route, Type Controller, MethodInfo Method)> _routes =
            new List<(HttpVerbs, string, Type, MethodInfo)>();

        public WebApiModule(string baseRoute) : base(baseRoute) { }

        public override bool IsFinalHandler => false;

        public WebApiModule RegisterController<TController>() where TController : WebApiController, new()
        {
            foreach (var method in typeof(TController).GetMethods(BindingFlags.Public | BindingFlags.Instance))
                foreach (var route in method.GetCustomAttributes<RouteAttribute>())
                    _routes.Add((route.Verb, route.Route.TrimEnd('/'), typeof(TController), method));
            return this;
        }

        protected override async Task OnRequestAsync(IHttpContext context)
        {
            string path = context.RequestedPath.TrimEnd('/');
            var route = _routes.FirstOrDefault(r => string.Equals(r.Route, path, StringComparison.OrdinalIgnoreCase)
                && (r.Verb == HttpVerbs.Any || string.Equals(r.Verb.ToString(), context.Request.HttpMethod, StringComparison.OrdinalIgnoreCase)));
            if (route.Method == null)
                return;
            var controller = (WebApiController)Activator.CreateInstance(route.Controller);
            controller.HttpContext = context;
            object result = route.Method.Invoke(controller, null);
            if (result is Task task)
            {
                await task.ConfigureAwait(false);
                result = task.GetType().GetProperty("Result")?.GetValue(task);
            }
            context.Response.StatusCode = 200;
            await context.SendStringAsync(System.Text.Json.JsonSerializer.Serialize(result), "application/json", Encoding.UTF8).ConfigureAwait(false);
        }
    }
}

namespace EmbedIO.Files
{
    /// <summary>Serves the files of a folder (GET and HEAD); a folder gives its default document.</summary>
    public class FileModule : WebModuleBase
    {
        private readonly string _root;

        public FileModule(string baseRoute, string fileSystemPath) : base(baseRoute)
        {
            _root = Path.GetFullPath(fileSystemPath);
        }

        public string DefaultDocument { get; set; }
        public string DefaultExtension { get; set; }

        public override bool IsFinalHandler => false;

        protected override async Task OnRequestAsync(IHttpContext context)
        {
            string method = context.Request.HttpMethod;
            if (method != "GET" && method != "HEAD")
                return;
            string relative = Uri.UnescapeDataString(context.RequestedPath).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            string path = Path.GetFullPath(Path.Combine(_root, relative));
            if (!path.StartsWith(_root, StringComparison.OrdinalIgnoreCase))
                return;
            if (Directory.Exists(path) && !string.IsNullOrEmpty(DefaultDocument))
                path = Path.Combine(path, DefaultDocument);
            else if (!File.Exists(path) && !string.IsNullOrEmpty(DefaultExtension) && File.Exists(path + DefaultExtension))
                path += DefaultExtension;
            if (!File.Exists(path))
                return;

            byte[] body = File.ReadAllBytes(path);
            context.Response.StatusCode = 200;
            context.Response.ContentType = MimeTypes.Get(Path.GetExtension(path));
            if (method == "GET")
                await context.Response.OutputStream.WriteAsync(body, 0, body.Length).ConfigureAwait(false);
        }
    }
}

namespace EmbedIO.Utilities
{
    /// <summary>Content types by file extension, for the static folder.</summary>
    public static class MimeTypes
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html" }, { ".htm", "text/html" }, { ".css", "text/css" }, { ".js", "application/javascript" },
            { ".json", "application/json" }, { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" },
            { ".gif", "image/gif" }, { ".svg", "image/svg+xml" }, { ".ico", "image/x-icon" }, { ".woff", "font/woff" },
            { ".woff2", "font/woff2" }, { ".txt", "text/plain" }
        };

        public static string Get(string extension)
            => Types.TryGetValue(extension ?? string.Empty, out var type) ? type : "application/octet-stream";
    }
}
