using System.Collections.Generic;
using System.Configuration;

namespace RenbeRen.LoginPlugin.Config
{
    /// <summary>
    /// Addresses of the plug-in. The web pages come from the local server, so their URLs follow the port it got.
    /// The sign-in server and the proxy targets can be changed in the host's appSettings
    /// ("AuthServerBaseUrl", "ProxyTarget:&lt;prefix&gt;") or set here before the server starts.
    /// </summary>
    public static class AuthConfig
    {
        public static int localHttpServerPort = 5173;

        private static string LocalBaseUrl => $"http://127.0.0.1:{localHttpServerPort}";

        public static string LoginUrl => LocalBaseUrl + "/login";
        public static string CheckLoginUrl => LocalBaseUrl + "/oauth";
        public static string LogoutUrl => LocalBaseUrl + "/logout?token=";
        public static string FileListUrl => LocalBaseUrl + "/files";
        public static string ProjectListUrl => LocalBaseUrl + "/projects";
        public static string SettingsPageUrl => LocalBaseUrl + "/settings";
        public static string LocalCallbackUri => LocalBaseUrl + "/oauth/callback";

        public static string AuthServerBaseUrl { get; set; } =
            ConfigurationManager.AppSettings["AuthServerBaseUrl"] ?? "https://api-eu.example";

        /// <summary>Proxy targets that replace the built-in ones of the local server, by path prefix.</summary>
        public static Dictionary<string, string> ProxyTargets { get; } = ReadProxyTargets();

        private static Dictionary<string, string> ReadProxyTargets()
        {
            var targets = new Dictionary<string, string>();
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                if (key.StartsWith("ProxyTarget:"))
                    targets[key.Substring("ProxyTarget:".Length)] = ConfigurationManager.AppSettings[key];
            }
            return targets;
        }
    }
}
