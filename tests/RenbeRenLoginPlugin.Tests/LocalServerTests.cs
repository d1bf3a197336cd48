using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Services;
using Xunit;

namespace RenbeRenLoginPlugin.Tests
{
    /// <summary>The local server as LoginPluginManager starts it, on a free port, with the sign-in stand-in as a proxy target.</summary>
    public sealed class LocalServerFixture : IDisposable
    {
        public readonly string WwwRoot = Path.Combine(Path.GetTempPath(), "renberen-www-" + Guid.NewGuid().ToString("N"));
        public readonly WebStandIn.WebServer Upstream = WebStandIn.WebServer.StartOnFreePort();
        public readonly EmbedIoProxyService Service;
        public readonly HttpClient Client = new HttpClient();
        public readonly string BaseUrl;

        public LocalServerFixture()
        {
            // ProxyTargets is static state, so these entries have to be in place before the
            // service starts and stay set for every test in the class.
            AuthConfig.ProxyTargets["dalvera-eu"] = Upstream.Prefix + "renberen";
            AuthConfig.ProxyTargets["zuul-test"] = $"http://127.0.0.1:{FreePort()}"; // nothing listens there
            int port = FreePort();

            // The service is created before app.js is written, so it is expected to create the web
            // root and the index.html that the page-route test reads.
            Service = new EmbedIoProxyService(port, WwwRoot);
            File.WriteAllText(Path.Combine(WwwRoot, "app.js"), "console.log(1);");
            // StartAsync is not awaited, since it may run until the server stops; readiness is
            // found by polling below instead.
            _ = Service.StartAsync();
            BaseUrl = $"http://127.0.0.1:{port}";
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // Both conditions must hold: AuthConfig must report the port that was passed
                    // in, and health must answer. Connection failures surface through .Result as
                    // AggregateException and are ignored, giving 100 tries 100 ms apart, about 10
                    // seconds.
                    if (AuthConfig.localHttpServerPort == port && Client.GetAsync(BaseUrl + "/api/health").Result.IsSuccessStatusCode)
                        return;
                }
                catch (AggregateException) { }
                Thread.Sleep(100);
            }
            throw new InvalidOperationException("The local server did not start");
        }

        /// <summary>
        /// Binding to port 0 makes the OS choose an unused port, which is read from the endpoint
        /// and released for the caller to use.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            Service.Dispose();
            Upstream.Dispose();
            Client.Dispose();
            Directory.Delete(WwwRoot, true);
        }
    }

    public class LocalServerTests : IClassFixture<LocalServerFixture>
    {
        private readonly LocalServerFixture _server;

        public LocalServerTests(LocalServerFixture server) { _server = server; }

        /// <summary>
        /// A body, when given, is sent as UTF-8 JSON; without one, the request has no content.
        /// </summary>
        private Task<HttpResponseMessage> Send(HttpMethod method, string path, string body = null)
        {
            var request = new HttpRequestMessage(method, _server.BaseUrl + path);
            if (body != null)
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            return _server.Client.SendAsync(request);
        }

        [Fact]
        public async Task Api_AnswersHealthAndInfo()
        {
            var health = await _server.Client.GetStringAsync(_server.BaseUrl + "/api/health");
            Assert.Contains("\"status\":\"healthy\"", health);
            var info = await _server.Client.GetStringAsync(_server.BaseUrl + "/api/info");
            Assert.Contains("\"machineName\":", info);
        }

        [Fact]
        public async Task PageRoutes_FallBackToTheDefaultIndex()
        {
            // The tests never write index.html, so its content comes from the service's own setup
            // of the web root.
            string index = File.ReadAllText(Path.Combine(_server.WwwRoot, "index.html"));
            // The query string on the last path must not stop the fallback to the index.
            foreach (var path in new[] { "/", "/login", "/files/12?token=a" })
            {
                var response = await Send(HttpMethod.Get, path);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal(index, await response.Content.ReadAsStringAsync());
            }
        }

        [Fact]
        public async Task StaticFiles_AreServedAndUnknownPathsGive404()
        {
            var file = await Send(HttpMethod.Get, "/app.js");
            Assert.Equal(HttpStatusCode.OK, file.StatusCode);
            Assert.Equal("console.log(1);", await file.Content.ReadAsStringAsync());
            Assert.Equal("application/javascript", file.Content.Headers.ContentType.MediaType);

            Assert.Equal(HttpStatusCode.NotFound, (await Send(HttpMethod.Get, "/missing.js")).StatusCode);
            // Unlike /login, /dashboard is not a page route, so it gets a 404 instead of the
            // index.
            Assert.Equal(HttpStatusCode.NotFound, (await Send(HttpMethod.Get, "/dashboard")).StatusCode);
        }

        [Fact]
        public async Task Preflight_IsAnsweredWithCorsHeaders()
        {
            // A proxied path and a page path both get the same 204 preflight reply.
            foreach (var path in new[] { "/dalvera-cn/api/user", "/login" })
            {
                var response = await Send(HttpMethod.Options, path);
                Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
                Assert.Equal("*", string.Join(",", response.Headers.GetValues("Access-Control-Allow-Origin")));
            }
        }

        [Fact]
        public async Task ProxyPaths_AreForwardedUpstreamWithMethodBodyAndStatus()
        {
            var login = await Send(HttpMethod.Post, "/dalvera-eu/auth/login?lang=en", "{\"name\":\"ann\"}");
            Assert.Equal(HttpStatusCode.OK, login.StatusCode);
            Assert.Contains("\"name\":\"ann\"", await login.Content.ReadAsStringAsync());
            Assert.Equal("*", string.Join(",", login.Headers.GetValues("Access-Control-Allow-Origin")));

            var chunked = new HttpRequestMessage(HttpMethod.Post, _server.BaseUrl + "/dalvera-eu/auth/login")
            {
                Content = new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes("{\"name\":\"ann\"}")))
            };
            // A chunked body has no Content-Length, so this checks that the proxy still forwards
            // the whole body.
            chunked.Headers.TransferEncodingChunked = true;
            var chunkedLogin = await _server.Client.SendAsync(chunked);
            Assert.Equal(HttpStatusCode.OK, chunkedLogin.StatusCode);
            Assert.Contains("\"name\":\"ann\"", await chunkedLogin.Content.ReadAsStringAsync());

            // The upstream 401 for an unknown refresh token is passed through unchanged.
            var refused = await Send(HttpMethod.Post, "/dalvera-eu/auth/refresh", "{\"refreshToken\":\"unknown\"}");
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);

            // Nothing listens at that target, so the proxy answers 502 Bad Gateway.
            var unreachable = await Send(HttpMethod.Get, "/zuul-test/anything");
            Assert.Equal(HttpStatusCode.BadGateway, unreachable.StatusCode);
        }
    }
}
