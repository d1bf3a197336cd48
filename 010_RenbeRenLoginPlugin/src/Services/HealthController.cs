/*
 * Serves two GET endpoints whose anonymous-object results EmbedIO's Web API layer serializes.
 * /health reports a fixed status, name and version with the local time. /info reports the host's
 * OS version, runtime version, machine name and user name.
 */
using System;
using EmbedIO;
using EmbedIO.Routing;
using EmbedIO.WebApi;

namespace RenbeRen.LoginPlugin.Services
{
    /// <summary>
    /// 健康检查API控制器
    /// </summary>
    public class HealthController : WebApiController
    {
        /// <summary>
        /// GET /health - 健康检查
        /// </summary>
        [Route(HttpVerbs.Get, "/health")]
        public object GetHealth()
        {
            // uptime is Environment.TickCount: the milliseconds since the operating system
            // started, as a 32-bit int, not the time since this service started.
            return new
            {
                status = "healthy",
                service = "EmbedIO Proxy Server",
                version = "1.0.0",
                timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                uptime = Environment.TickCount
            };
        }

        /// <summary>
        /// GET /info - 获取服务器信息
        /// </summary>
        [Route(HttpVerbs.Get, "/info")]
        public object GetInfo()
        {
            return new
            {
                operatingSystem = Environment.OSVersion.VersionString,
                framework = Environment.Version.ToString(),
                machineName = Environment.MachineName,
                userName = Environment.UserName
            };
        }
    }
}
