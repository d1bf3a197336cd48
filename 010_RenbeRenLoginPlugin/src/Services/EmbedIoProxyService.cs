using EmbedIO;
using EmbedIO.Files;
using EmbedIO.WebApi;
using EmbedIO.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Text;
using System.Net.Http;

namespace RenbeRen.LoginPlugin.Services
{
    public class EmbedIoProxyService : IDisposable
    {
        /// <summary>
        /// Stays null until StartAsync builds the server and is set back to null by Stop, so a null
        /// value means no server is running.
        /// </summary>
        private WebServer _server;
        /// <summary>
        /// Not readonly because StartAsync replaces it with whichever port in the retry range was
        /// found free.
        /// </summary>
        private int _port;
        private readonly string _wwwRoot;
        private bool _disposed = false;

        /// <summary>
        /// Maps a first path segment to an upstream base address and is handed to ProxyModule as
        /// is. The constructor may overwrite or extend these entries.
        /// </summary>
        private readonly Dictionary<string, string> _proxyConfigs = new Dictionary<string, string>
        {
            { "dalvera-cn", "https://api-cn.example" },
            { "dalvera-kr", "https://api-kr.example" },
            { "dalvera-eu", "https://api-eu.example" },
            { "dalvera-en", "https://api-en.example" },
            { "zuul-us", "https://gateway-us-paytest.example" },
            { "zuul-test", "https://gateway-test.example" },
            { "zuul-pre", "https://gateway-pre.example" }
        };

        /// <summary>
        /// Uses case-insensitive matching, so "/Login" and "/login" count as the same route. Log
        /// output and the default page show only the first few entries, in HashSet enumeration
        /// order.
        /// </summary>
        private readonly HashSet<string> _spaRoutes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "login", "register", "settings", "projects", "files", "logout", "oauth"
        };

        public EmbedIoProxyService(int port = 5173, string wwwRoot = null)
        {
            _port = port;
            // The indexer assignment lets a configured target replace a built-in entry that has
            // the same key, and adds any new keys.
            foreach (var target in RenbeRen.LoginPlugin.Config.AuthConfig.ProxyTargets)
                _proxyConfigs[target.Key] = target.Value;

            if (!string.IsNullOrEmpty(wwwRoot))
            {
                this._wwwRoot = wwwRoot;
            }
            else
            {
                // Falls back to a directory search when no root is passed in; the search always
                // returns a path, though that path may not exist yet.
                this._wwwRoot = FindWwwRootDirectory();
            }

            // Must run before VerifyWwwRootPath so that the directory and its index.html already
            // exist when they are inspected.
            this.EnsureWwwRootDirectory();
            this.VerifyWwwRootPath();

            this.Log("服务初始化完成");
            this.Log($"端口: {_port}");
            this.Log($"静态文件目录: {_wwwRoot}");
            this.Log($"SPA 路由: {_spaRoutes.Count} 个 (login, register, dashboard, ...)");
        }

        public async Task StartAsync()
        {
            try
            {
                // Tries at most ten consecutive ports. Example: with 5173 and 5174 both in use,
                // the loop settles on 5175 and stores it in _port.
                int maxRetries = 10;
                int currentPort = _port;
                bool started = false;

                for (int i = 0; i < maxRetries; i++)
                {
                    int tryPort = _port + i;

                    if (await IsPortAvailable(tryPort))
                    {
                        if (i > 0)
                        {
                            this.Log($"端口 {_port} 被占用，尝试端口 {tryPort}...");
                        }

                        this._port = tryPort;
                        this.Log($"HTTP 服务启动成功！端口: {_port}");
                        started = true;
                        break;
                    }
                    else
                    {
                        this.Log($"端口 {tryPort} 不可用");
                    }
                }

                if (!started)
                {
                    // _port has not been changed on this path, so the logged range is the whole
                    // probed range (5173 to 5182 by default). The method returns without throwing
                    // and leaves _server null.
                    this.Log($"启动失败: 端口 {_port} 到 {_port + maxRetries - 1} 均被占用");
                    return;
                }

                this._server = this.CreateWebServer();
                // Records the port that was actually chosen, which may differ from the constructor
                // argument.
                RenbeRen.LoginPlugin.Config.AuthConfig.localHttpServerPort = _port;

                // RunAsync is started but not awaited, so StartAsync returns while the server
                // keeps listening in the background.
                var run = _server.RunAsync();
                // A task that has already faulted (for example, when the listener could not be
                // opened) is awaited here so that its exception reaches the catch block below and
                // is rethrown to the caller.
                if (run.IsFaulted)
                    await run;
                // Failures that happen after StartAsync has returned can no longer be thrown to
                // the caller, so they are only logged.
                _ = run.ContinueWith(
                    t => this.Log($"启动失败: {t.Exception?.GetBaseException().Message}"),
                    TaskContinuationOptions.OnlyOnFaulted);

                this.Log("HTTP 服务启动成功！");
                this.Log($"本地访问: http://127.0.0.1:{_port}");
                this.Log($"代理路径: {_proxyConfigs.Count} 个");
                this.Log($"SPA 路由: {_spaRoutes.Count} 个");

                foreach (var config in _proxyConfigs)
                {
                    this.Log($" /{config.Key}/* → {config.Value}");
                }

                this.Log("\n 可访问的路由:");
                this.Log($"http://127.0.0.1:{_port}/ - 首页");
                this.Log($"http://127.0.0.1:{_port}/api/health - 健康检查");
                this.Log($"http://127.0.0.1:{_port}/api/info - 服务器信息");

                // Prints at most five SPA examples and a count of the rest.
                var spaExamples = _spaRoutes.Take(5).ToList();
                foreach (var route in spaExamples)
                {
                    this.Log($"http://127.0.0.1:{_port}/{route} - SPA 路由");
                }
                if (_spaRoutes.Count > 5)
                    this.Log($"... 还有 {_spaRoutes.Count - 5} 个 SPA 路由");

                var proxyExamples = _proxyConfigs.Keys.Take(3).ToList();
                foreach (var prefix in proxyExamples)
                {
                    this.Log($"http://127.0.0.1:{_port}/{prefix}/* - 代理到 {_proxyConfigs[prefix]}");
                }
                if (_proxyConfigs.Count > 3)
                    this.Log($"... 还有 {_proxyConfigs.Count - 3} 个代理路径");

            }
            catch (Exception ex)
            {
                this.Log($"启动失败: {ex.Message}");
                if (ex.InnerException != null)
                    this.Log($" 内部异常: {ex.InnerException.Message}");

                // Rethrows after logging so the caller still sees the original exception.
                throw;
            }
        }

        /// <summary>
        /// EmbedIO tries modules in the order they are added. /api requests go to HealthController
        /// first, then ProxyModule sees the request, and only after that does the static folder
        /// serve files from _wwwRoot.
        /// </summary>
        private WebServer CreateWebServer()
        {
            var serverUrl = $"http://127.0.0.1:{_port}/";
            this.Log($"\n 监听地址: {serverUrl}");
            this.Log($"服务静态文件从: {_wwwRoot}");

            var server = new WebServer(serverUrl)
                .WithWebApi("/api", m => m.RegisterController<HealthController>())
                .WithModule(new ProxyModule(_proxyConfigs, _wwwRoot, _spaRoutes))
                .WithStaticFolder("/", _wwwRoot, false, m =>
                {
                    m.DefaultDocument = "index.html";
                    // Lets an extensionless path such as /about be served from about.html when
                    // that file exists.
                    m.DefaultExtension = ".html";
                    this.Log("静态文件模块配置完成");
                });

            return server;
        }

        /// <summary>
        /// Probes by connecting as a client. A successful connection means something is already
        /// listening, so the port is reported as taken. Any exception, such as a refused
        /// connection, is treated as free.
        /// </summary>
        private async Task<bool> IsPortAvailable(int port)
        {
            try
            {
                using (var client = new System.Net.Sockets.TcpClient())
                {
                    await client.ConnectAsync("127.0.0.1", port);
                    return false;
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the first candidate that exists and holds at least one top-level .html file.
        /// Candidates are checked in this order: wwwroot, dist and build under the base directory,
        /// then the base directory itself, then ClientApp/dist, wwwroot and dist under the nearest
        /// ancestor that contains a .csproj.
        /// </summary>
        private string FindWwwRootDirectory()
        {
            this.Log("查找静态文件目录...");

            var baseDir = AppDomain.CurrentDomain.BaseDirectory;

            var wwwrootPath = Path.Combine(baseDir, "wwwroot");
            if (Directory.Exists(wwwrootPath) && HasHtmlFiles(wwwrootPath))
            {
                this.Log($"找到: {wwwrootPath}");
                return wwwrootPath;
            }

            var distPath = Path.Combine(baseDir, "dist");
            if (Directory.Exists(distPath) && HasHtmlFiles(distPath))
            {
                this.Log($"找到: {distPath}");
                return distPath;
            }

            var buildPath = Path.Combine(baseDir, "build");
            if (Directory.Exists(buildPath) && HasHtmlFiles(buildPath))
            {
                this.Log($"找到: {buildPath}");
                return buildPath;
            }

            var currentDir = baseDir;
            if (HasHtmlFiles(currentDir))
            {
                this.Log($"使用当前目录: {currentDir}");
                return currentDir;
            }

            var projectRoot = GetProjectRootDirectory();
            if (!string.IsNullOrEmpty(projectRoot))
            {
                var projectClientAppDist = Path.Combine(projectRoot, "ClientApp", "dist");
                if (Directory.Exists(projectClientAppDist) && HasHtmlFiles(projectClientAppDist))
                {
                    this.Log($"找到: {projectClientAppDist}");
                    return projectClientAppDist;
                }

                var projectWwwroot = Path.Combine(projectRoot, "wwwroot");
                if (Directory.Exists(projectWwwroot) && HasHtmlFiles(projectWwwroot))
                {
                    this.Log($"找到: {projectWwwroot}");
                    return projectWwwroot;
                }

                var projectDist = Path.Combine(projectRoot, "dist");
                if (Directory.Exists(projectDist) && HasHtmlFiles(projectDist))
                {
                    this.Log($"找到: {projectDist}");
                    return projectDist;
                }
            }

            // The fallback may point to a directory that does not exist; EnsureWwwRootDirectory
            // creates it afterwards.
            this.Log("未找到合适的静态文件目录，使用默认: " + wwwrootPath);
            return wwwrootPath;
        }

        /// <summary>
        /// Looks only at the top level, so a directory that keeps its pages in subfolders does not
        /// count. Access errors are reported as false.
        /// </summary>
        private bool HasHtmlFiles(string directory)
        {
            try
            {
                var files = Directory.GetFiles(directory, "*.html", SearchOption.TopDirectoryOnly);
                return files.Length > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Walks up from the base directory to the first folder that holds a .csproj file. Returns
        /// an empty string when the filesystem root is passed without a match or when reading a
        /// folder throws.
        /// </summary>
        private string GetProjectRootDirectory()
        {
            try
            {
                var baseDir = AppDomain.CurrentDomain.BaseDirectory;
                var dir = new DirectoryInfo(baseDir);

                while (dir != null && !dir.GetFiles("*.csproj").Any())
                {
                    dir = dir.Parent;
                }

                return dir?.FullName ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes a default index.html both when the directory is newly created and when an
        /// existing directory lacks one, so the root path always has a page to serve.
        /// </summary>
        private void EnsureWwwRootDirectory()
        {
            if (!Directory.Exists(_wwwRoot))
            {
                this.Log($"创建目录: {_wwwRoot}");
                Directory.CreateDirectory(_wwwRoot);
                this.CreateDefaultIndexHtml();
            }
            else
            {
                var indexFile = Path.Combine(_wwwRoot, "index.html");
                if (!File.Exists(indexFile))
                {
                    this.Log("目录中没有 index.html，创建默认页面");
                    this.CreateDefaultIndexHtml();
                }
            }
        }

        /// <summary>
        /// Only writes diagnostics and changes nothing. Any IO error while listing the directory is
        /// logged rather than thrown, so construction can continue.
        /// </summary>
        private void VerifyWwwRootPath()
        {
            this.Log("\n验证静态文件路径:");
            this.Log($"完整路径: {_wwwRoot}");
            this.Log($"是否存在: {Directory.Exists(_wwwRoot)}");

            if (Directory.Exists(_wwwRoot))
            {
                try
                {
                    var files = Directory.GetFiles(_wwwRoot, "*.*", SearchOption.TopDirectoryOnly);
                    var directories = Directory.GetDirectories(_wwwRoot);

                    this.Log($"文件数: {files.Length}");
                    this.Log($"子目录数: {directories.Length}");

                    var indexFile = Path.Combine(_wwwRoot, "index.html");
                    this.Log($"index.html: {File.Exists(indexFile)}");

                    var checkDirs = new[] { "assets", "static", "js", "css", "images", "fonts" };
                    foreach (var dir in checkDirs)
                    {
                        var dirPath = Path.Combine(_wwwRoot, dir);
                        if (Directory.Exists(dirPath))
                        {
                            // This count is recursive (AllDirectories), unlike the top-level file
                            // count above.
                            this.Log($"{dir}/: 存在 ({Directory.GetFiles(dirPath, "*.*", SearchOption.AllDirectories).Length} 个文件)");
                        }
                    }

                    if (files.Length > 0)
                    {
                        this.Log("\n目录中的文件:");
                        var sampleFiles = files.Take(5);
                        foreach (var file in sampleFiles)
                        {
                            var relativePath = Path.GetFileName(file);
                            var size = new FileInfo(file).Length;
                            this.Log($"{relativePath} ({FormatFileSize(size)})");
                        }
                        if (files.Length > 5)
                            this.Log($"... 还有 {files.Length - 5} 个文件");
                    }
                }
                catch (Exception ex)
                {
                    this.Log($"无法读取目录内容: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Divides by 1024 until the value drops below 1024 or the unit reaches GB. Example: 1536
        /// gives "1.5 KB", 1024 gives "1 KB" because "0.##" drops trailing zeros, 0 gives "0 B",
        /// and 2 TB stays as "2048 GB".
        /// </summary>
        private string FormatFileSize(long bytes)
        {
            string[] sizes = { "B", "KB", "MB", "GB" };
            double len = bytes;
            int order = 0;
            while (len >= 1024 && order < sizes.Length - 1)
            {
                order++;
                len /= 1024;
            }
            return $"{len:0.##} {sizes[order]}";
        }

        private void CreateDefaultIndexHtml()
        {
            var indexFile = Path.Combine(_wwwRoot, "index.html");

            // This check repeats the caller's test so the method never overwrites a page that is
            // already there, whichever path calls it.
            if (File.Exists(indexFile))
            {
                this.Log("已存在 index.html，跳过创建");
                return;
            }

            var html = this.GenerateDefaultHtml();
            File.WriteAllText(indexFile, html, Encoding.UTF8);
            this.Log("已创建默认 index.html");
        }

        /// <summary>
        /// Builds the page from a verbatim interpolated string. Literal braces in the CSS and the
        /// sample script are doubled so they are not read as interpolation holes. All proxy entries
        /// are listed, but at most ten SPA routes are shown, plus a count of the rest.
        /// </summary>
        private string GenerateDefaultHtml()
        {
            var proxyRoutes = new StringBuilder();
            foreach (var config in _proxyConfigs)
            {
                proxyRoutes.AppendLine($"<li><code>/{config.Key}/*</code> → <code>{config.Value}</code></li>");
            }

            var spaRoutesList = new StringBuilder();
            var displayRoutes = _spaRoutes.Take(10);
            foreach (var route in displayRoutes)
            {
                spaRoutesList.AppendLine($"<li><code>/{route}</code></li>");
            }
            if (_spaRoutes.Count > 10)
            {
                spaRoutesList.AppendLine($"<li>... 还有 {_spaRoutes.Count - 10} 个路由</li>");
            }

            return $@"<!DOCTYPE html>
<html>
<head>
    <meta charset='utf-8'>
    <meta name='viewport' content='width=device-width, initial-scale=1.0'>
    <title>EmbedIO Proxy Server</title>
    <style>
        * {{ margin: 0; padding: 0; box-sizing: border-box; }}
        body {{ 
            font-family: -apple-system, BlinkMacSystemFont, 'Segoe UI', Roboto, Oxygen, Ubuntu, sans-serif;
            background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);
            min-height: 100vh;
            color: white;
        }}
        .container {{
            max-width: 1200px;
            margin: 0 auto;
            padding: 40px 20px;
        }}
        header {{ text-align: center; margin-bottom: 60px; }}
        h1 {{ font-size: 3.5rem; margin-bottom: 20px; }}
        .subtitle {{ font-size: 1.2rem; opacity: 0.9; margin-bottom: 30px; }}
        .status {{
            display: inline-block;
            padding: 8px 20px;
            background: rgba(255, 255, 255, 0.2);
            border-radius: 20px;
            font-size: 0.9rem;
            margin-bottom: 40px;
        }}
        .cards {{
            display: grid;
            grid-template-columns: repeat(auto-fit, minmax(350px, 1fr));
            gap: 30px;
            margin-bottom: 40px;
        }}
        .card {{
            background: rgba(255, 255, 255, 0.1);
            backdrop-filter: blur(10px);
            border-radius: 15px;
            padding: 30px;
            transition: transform 0.3s;
        }}
        .card:hover {{ transform: translateY(-5px); }}
        .card h2 {{ margin-bottom: 20px; font-size: 1.5rem; }}
        .card h3 {{ margin-bottom: 15px; font-size: 1.2rem; opacity: 0.9; }}
        .route-list {{
            list-style: none;
            margin: 0;
            padding: 0;
        }}
        .route-list li {{
            padding: 12px 0;
            border-bottom: 1px solid rgba(255, 255, 255, 0.1);
            display: flex;
            justify-content: space-between;
            align-items: center;
        }}
        .route {{
            font-family: 'Courier New', monospace;
            background: rgba(0, 0, 0, 0.2);
            padding: 8px 12px;
            border-radius: 6px;
            margin: 4px 0;
            display: inline-block;
        }}
        .proxy-from {{ color: #ff6b6b; }}
        .proxy-to {{ color: #4ecdc4; font-size: 0.9em; }}
        .arrow {{ margin: 0 10px; opacity: 0.5; }}
        .example {{
            background: rgba(0, 0, 0, 0.2);
            padding: 20px;
            border-radius: 10px;
            margin-top: 20px;
            font-family: 'Courier New', monospace;
            font-size: 0.9rem;
            line-height: 1.6;
        }}
        .info-box {{
            background: rgba(255, 255, 255, 0.1);
            padding: 20px;
            border-radius: 10px;
            margin-top: 30px;
        }}
        .info-box h3 {{ margin-bottom: 15px; }}
        .info-box ul {{ padding-left: 20px; }}
        .info-box li {{ margin-bottom: 8px; }}
    </style>
</head>
<body>
    <div class='container'>
        <header>
            <h1>EmbedIO Proxy Server</h1>
            <p class='subtitle'>基于 .NET 的高性能本地 HTTP 代理服务</p>
            <div class='status'>运行中 - 端口 {_port}</div>
        </header>

        <div class='cards'>
            <div class='card'>
                <h2>代理配置</h2>
                <h3>API 代理:</h3>
                <ul class='route-list'>
                    {proxyRoutes}
                </ul>
                <div class='example'>
// 前端代码示例
fetch('/dalvera-cn/api/user/login', {{
    method: 'POST',
    headers: {{ 'Content-Type': 'application/json' }},
    body: JSON.stringify({{ username: 'test', password: '123' }})
}});
                </div>
            </div>

            <div class='card'>
                <h2>SPA 路由</h2>
                <h3>前端路由 (返回 index.html):</h3>
                <ul class='route-list'>
                    {spaRoutesList}
                </ul>
                <div class='example'>
// 这些路由都由前端路由处理
http://127.0.0.1:{_port}/login
http://127.0.0.1:{_port}/register
http://127.0.0.1:{_port}/dashboard
// 等等...
                </div>
            </div>

            <div class='card'>
                <h2>静态文件服务</h2>
                <p>自动提供以下目录中的静态文件：</p>
                <div class='example'>
目录: {_wwwRoot}
文件: index.html, assets/*, css/*, js/*
                </div>
            </div>

            <div class='card'>
                <h2>本地 API</h2>
                <div class='example'>
GET /api/health - 健康检查
GET /api/info - 服务器信息
                </div>
            </div>
        </div>

        <div class='info-box'>
            <h3>📋 快速开始</h3>
            <ul>
                <li>将你的前端文件放入: <code>{_wwwRoot}</code></li>
                <li>访问 <code>http://127.0.0.1:{_port}/</code> 查看首页</li>
                <li>SPA 路由: <code>/login</code>, <code>/register</code>, <code>/dashboard</code> 等</li>
                <li>通过代理访问后端 API: <code>/dalvera-cn/*</code>, <code>/dalvera-kr/*</code> 等</li>
                <li>查看服务状态: <code>http://127.0.0.1:{_port}/api/health</code></li>
            </ul>
        </div>
    </div>
</body>
</html>";
        }

        /// <summary>
        /// Prefixes each message with local time as HH:mm:ss. The null-conditional invoke skips the
        /// event when nobody is subscribed, and subscribers run synchronously on the logging
        /// thread.
        /// </summary>
        private void Log(string message)
        {
            var logMessage = $"[{DateTime.Now:HH:mm:ss}] {message}";
            Console.WriteLine(logMessage);
            LogMessage?.Invoke(this, logMessage);
        }

        public event EventHandler<string> LogMessage;

        /// <summary>
        /// Clears _server before disposing it, so a repeated call finds null and does nothing.
        /// Disposal errors made up only of ObjectDisposedException are logged and ignored; any
        /// other exception propagates to the caller.
        /// </summary>
        public void Stop()
        {
            if (this._server != null)
            {
                this.Log("正在停止服务...");
                var serverToStop = this._server;
                this._server = null;

                try
                {
                    serverToStop.Dispose();
                }
                catch (ObjectDisposedException)
                {
                    this.Log("EmbedIO 服务已处于释放状态，忽略重复停止。");
                }
                catch (AggregateException ex) when (ex.InnerExceptions.All(inner => inner is ObjectDisposedException))
                {
                    this.Log("EmbedIO 停止过程中出现已释放对象异常，已忽略。");
                }

                this.Log("服务已停止");
            }
        }

        /// <summary>
        /// The _disposed flag makes later calls no-ops. Stop can still be called on its own, and
        /// StartAsync can be called again to build a new server.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                this.Stop();
                _disposed = true;
                GC.SuppressFinalize(this);
            }
        }
    }
}
