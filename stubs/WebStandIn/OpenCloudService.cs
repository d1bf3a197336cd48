// Stand-in for the open cloud processing service that 011 ALDOTNet2Dll (ALCloud) calls under a base address
// ending in opencloud/: GET token?CREDENTIALS issues a bearer token; with it, POST files takes a file (multipart
// form) and gives its id, POST jobs {"fileId":"…"} runs a job on that file (its size and SHA-256) and GET jobs/ID
// gives the job. Unknown tokens get 401, unknown files and jobs 404.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace WebStandIn
{
    /// <summary>
    /// Three in-memory dictionaries link the routes: a token must come from the token route before
    /// any other call passes Authorized, a file id must come from the upload route before a job can
    /// be made, and a job id must come from job creation before that job can be fetched. Each job
    /// is stored as already finished, with its result computed when it is posted, and nothing is
    /// ever removed.
    /// </summary>
    public sealed class OpenCloudService : IWebService
    {
        private readonly ConcurrentDictionary<string, bool> _tokens = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, byte[]> _files = new ConcurrentDictionary<string, byte[]>();
        private readonly ConcurrentDictionary<string, string> _jobs = new ConcurrentDictionary<string, string>();

        public void Register(WebServer server)
        {
            server.Map("GET", "/opencloud/token", (context, match) =>
            {
                if (string.IsNullOrEmpty(context.Request.Url.Query.TrimStart('?')))
                {
                    WebServer.Reply(context, 400, "{\"error\":\"no credentials\"}");
                    return;
                }
                string token = Guid.NewGuid().ToString("N");
                _tokens[token] = true;
                WebServer.Reply(context, 200, "{\"access_token\":\"" + token + "\",\"token_type\":\"Bearer\"}");
            });
            server.Map("POST", "/opencloud/files", (context, match) =>
            {
                if (!Authorized(context))
                    return;
                byte[] body = WebServer.ReadBody(context);
                string boundary = "--" + context.Request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None).Last().Trim('"');
                // The part's content lies between the blank line after its headers and the next boundary.
                string text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
                int start = text.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
                int end = text.IndexOf("\r\n" + boundary, start, StringComparison.Ordinal);
                string name = Regex.Match(text, "filename=\"(?<n>[^\"]*)\"").Groups["n"].Value;
                string id = Guid.NewGuid().ToString("N");
                _files[id] = body.Skip(start).Take(end - start).ToArray();
                WebServer.Reply(context, 201, "{\"id\":\"" + id + "\",\"name\":\"" + name + "\",\"size\":" + (end - start) + "}");
            });
            server.Map("POST", "/opencloud/jobs", (context, match) =>
            {
                if (!Authorized(context))
                    return;
                string fileId = Regex.Match(WebServer.ReadText(context), "\"fileId\"\\s*:\\s*\"(?<id>[^\"]*)\"").Groups["id"].Value;
                if (!_files.TryGetValue(fileId, out byte[] file))
                {
                    WebServer.Reply(context, 404, "{\"error\":\"no such file\"}");
                    return;
                }
                string id = Guid.NewGuid().ToString("N");
                string sha256;
                using (var sha = SHA256.Create())
                    sha256 = BitConverter.ToString(sha.ComputeHash(file)).Replace("-", "").ToLowerInvariant();
                _jobs[id] = "{\"id\":\"" + id + "\",\"fileId\":\"" + fileId + "\",\"status\":\"finished\",\"result\":{\"size\":" +
                            file.Length + ",\"sha256\":\"" + sha256 + "\"}}";
                WebServer.Reply(context, 201, _jobs[id]);
            });
            server.Map("GET", "/opencloud/jobs/(?<id>[^/]+)", (context, match) =>
            {
                if (!Authorized(context))
                    return;
                if (_jobs.TryGetValue(match.Groups["id"].Value, out string job))
                    WebServer.Reply(context, 200, job);
                else
                    WebServer.Reply(context, 404, "{\"error\":\"no such job\"}");
            });
        }

        private bool Authorized(HttpListenerContext context)
        {
            string header = context.Request.Headers["Authorization"] ?? "";
            if (header.StartsWith("Bearer ") && _tokens.ContainsKey(header.Substring(7)))
                return true;
            WebServer.Reply(context, 401, "{\"error\":\"invalid token\"}");
            return false;
        }
    }
}
