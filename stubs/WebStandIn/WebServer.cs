// Stand-in for the web servers that the parts call and that are not here (crash reports, cloud jobs, sign-in,
// the web services of 005, cloud drives and the construction cloud). One program on HttpListener: each service
// is a class of this folder implementing IWebService, which maps its own routes and keeps its own data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace WebStandIn
{
    public delegate void RouteHandler(HttpListenerContext context, Match match);

    /// <summary>A service of the stand-in: it maps its routes on the server.</summary>
    public interface IWebService
    {
        void Register(WebServer server);
    }

    public sealed class WebServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<(string Method, Regex Path, RouteHandler Handler)> _routes = new List<(string, Regex, RouteHandler)>();

        /// <summary>The base address, e.g. http://127.0.0.1:5080/</summary>
        public string Prefix { get; }

        public WebServer(string prefix)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            _listener.Prefixes.Add(Prefix);
            foreach (var type in typeof(WebServer).Assembly.GetTypes()
                         .Where(t => typeof(IWebService).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface))
                ((IWebService)Activator.CreateInstance(type)).Register(this);
        }

        /// <summary>Starts a server with every service on a free port of 127.0.0.1.</summary>
        public static WebServer StartOnFreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new WebServer($"http://127.0.0.1:{port}/");
            server.Start();
            return server;
        }

        /// <summary>Maps a method ("*" for any) and a regular expression on the path (query left out).</summary>
        public void Map(string method, string pathPattern, RouteHandler handler)
            => _routes.Add((method, new Regex("^" + pathPattern + "$", RegexOptions.IgnoreCase), handler));

        public void Start()
        {
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                foreach (var route in _routes)
                {
                    if (route.Method != "*" && !route.Method.Equals(context.Request.HttpMethod, StringComparison.OrdinalIgnoreCase))
                        continue;
                    var match = route.Path.Match(path);
                    if (!match.Success)
                        continue;
                    Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery}");
                    route.Handler(context, match);
                    return;
                }
                Reply(context, 404, "{\"error\":\"not found\"}");
            }
            catch (Exception ex)
            {
                try { Reply(context, 500, "{\"error\":\"" + ex.Message.Replace("\"", "'") + "\"}"); } catch (Exception) { }
            }
        }

        public static byte[] ReadBody(HttpListenerContext context)
        {
            using (var ms = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public static string ReadText(HttpListenerContext context) => Encoding.UTF8.GetString(ReadBody(context));

        public static void Reply(HttpListenerContext context, int status, byte[] body, string contentType)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();
        }

        public static void Reply(HttpListenerContext context, int status, string body, string contentType = "application/json")
            => Reply(context, status, Encoding.UTF8.GetBytes(body), contentType);

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }

    public static class Program
    {
        /// <summary>WebStandIn [prefix]; the default prefix is http://127.0.0.1:5080/. Ends on Enter or at the end of input.</summary>
        public static int Main(string[] args)
        {
            using (var server = new WebServer(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/"))
            {
                server.Start();
                Console.WriteLine("WebStandIn listening on " + server.Prefix);
                if (Console.In.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
