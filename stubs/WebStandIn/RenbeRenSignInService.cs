// Stand-in for the sign-in server of 010 RenbeRen.LoginPlugin (its AuthConfig.AuthServerBaseUrl, also a proxy
// target of its local server), under /renberen. POST auth/login {"name"} signs a user in and gives a token pair;
// POST auth/refresh {"refreshToken"} gives a new pair for a refresh token it issued and has not yet replaced, and
// 401 for any other. Tokens are random and kept in memory.
using System;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace WebStandIn
{
    public sealed class RenbeRenSignInService : IWebService
    {
        private const int ExpiresInSeconds = 3600;
        private readonly ConcurrentDictionary<string, string> _refreshTokens = new ConcurrentDictionary<string, string>();

        public void Register(WebServer server)
        {
            server.Map("POST", "/renberen/auth/login", (context, match) =>
            {
                string name = JsonString(WebServer.ReadText(context), "name");
                if (string.IsNullOrEmpty(name))
                    WebServer.Reply(context, 400, "{\"error\":\"name missing\"}");
                else
                    WebServer.Reply(context, 200, Issue(name));
            });
            server.Map("POST", "/renberen/auth/refresh", (context, match) =>
            {
                string refreshToken = JsonString(WebServer.ReadText(context), "refreshToken") ?? string.Empty;
                if (_refreshTokens.TryRemove(refreshToken, out var name))
                    WebServer.Reply(context, 200, Issue(name));
                else
                    WebServer.Reply(context, 401, "{\"error\":\"invalid refresh token\"}");
            });
        }

        private string Issue(string name)
        {
            string accessToken = Guid.NewGuid().ToString("N");
            string refreshToken = Guid.NewGuid().ToString("N");
            _refreshTokens[refreshToken] = name;
            return "{\"accessToken\":\"" + accessToken + "\",\"refreshToken\":\"" + refreshToken + "\",\"expiresIn\":" +
                   ExpiresInSeconds + ",\"user\":{\"name\":\"" + name.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}}";
        }

        private static string JsonString(string json, string property)
        {
            var match = Regex.Match(json ?? string.Empty, "\"" + property + "\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"");
            return match.Success ? Regex.Unescape(match.Groups[1].Value) : null;
        }
    }
}
