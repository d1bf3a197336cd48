// Stand-in for the Google Drive v3 server that 005's GoogleDriveManager calls: about (the account is the bearer
// token of the stand-in credential), files list (q "trashed = false"; by name, pageSize files a page, default 100,
// and nextPageToken when asked for), resumable create and update with upload (an update adds a revision), get with
// alt=media, revisions list and media, and delete. Files are kept on disk in the folder of the setting
// GOOGLE_DRIVE_STANDIN_DIR (default <temp>/WebStandIn/GoogleDrive), one folder per file holding meta.json and one
// .rev file per revision. Responses keep to the requested "fields".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;

namespace WebStandIn
{
    public sealed class GoogleDriveService : IWebService
    {
        [DataContract]
        private sealed class Meta
        {
            [DataMember(Name = "name", EmitDefaultValue = false)] public string Name;
            [DataMember(Name = "mimeType", EmitDefaultValue = false)] public string MimeType;
            [DataMember(Name = "appProperties", EmitDefaultValue = false)] public Dictionary<string, string> AppProperties;
        }

        private sealed class Upload
        {
            public string FileId, Fields, PartPath;
            public Meta Meta;
            public long Received;
        }

        private static readonly DataContractJsonSerializer MetaJson = new DataContractJsonSerializer(typeof(Meta),
            new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });

        private readonly string _root = Environment.GetEnvironmentVariable("GOOGLE_DRIVE_STANDIN_DIR")
            ?? Path.Combine(Path.GetTempPath(), "WebStandIn", "GoogleDrive");
        private readonly ConcurrentDictionary<string, Upload> _uploads = new ConcurrentDictionary<string, Upload>();
        private readonly object _lock = new object();

        public void Register(WebServer server)
        {
            server.Map("*", "(?:/upload)?/drive/v3/.*", (context, match) =>
            {
                string auth = context.Request.Headers["Authorization"] ?? "";
                // Any non-empty bearer token is accepted, and the about reply gives that token
                // back as the account's emailAddress; Google Drive instead rejects tokens it did
                // not issue with 401 and reports the signed-in user.
                if (!auth.StartsWith("Bearer ") || auth.Length == 7)
                {
                    Error(context, 401, "Request is missing required authentication credential.");
                    return;
                }
                string method = context.Request.HttpMethod, path = context.Request.Url.AbsolutePath;
                Match m;
                lock (_lock)
                {
                    if (method == "GET" && path == "/drive/v3/about")
                        Reply(context, 200, "{\"user\":{\"kind\":\"drive#user\",\"emailAddress\":" + Json(auth.Substring(7)) + "}}");
                    else if (method == "GET" && path == "/drive/v3/files")
                        ListFiles(context);
                    else if ((m = Regex.Match(path, "^/drive/v3/files/([^/]+)$")).Success && method == "GET")
                        GetFile(context, m.Groups[1].Value);
                    else if (m.Success && method == "DELETE")
                        DeleteFile(context, m.Groups[1].Value);
                    else if ((m = Regex.Match(path, "^/drive/v3/files/([^/]+)/revisions$")).Success && method == "GET")
                        ListRevisions(context, m.Groups[1].Value);
                    else if ((m = Regex.Match(path, "^/drive/v3/files/([^/]+)/revisions/([^/]+)$")).Success && method == "GET")
                        GetRevision(context, m.Groups[1].Value, m.Groups[2].Value);
                    else if ((m = Regex.Match(path, "^/upload/drive/v3/files(?:/([^/]+))?$")).Success && context.Request.QueryString["upload_id"] != null)
                        PutChunk(context, context.Request.QueryString["upload_id"]);
                    else if (m.Success && (method == "POST" && !m.Groups[1].Success || method == "PATCH" && m.Groups[1].Success))
                        StartUpload(context, m.Groups[1].Success ? m.Groups[1].Value : null);
                    else
                        Error(context, 404, "Not Found");
                }
            });
        }

        private string FileDir(string id) => Path.Combine(_root, id);

        private bool Exists(string id) => Regex.IsMatch(id, "^[0-9a-f]{32}$") && File.Exists(Path.Combine(FileDir(id), "meta.json"));

        private Meta ReadMeta(string id)
        {
            using (var stream = File.OpenRead(Path.Combine(FileDir(id), "meta.json")))
                return (Meta)MetaJson.ReadObject(stream);
        }

        private void WriteMeta(string id, Meta meta)
        {
            using (var stream = File.Create(Path.Combine(FileDir(id), "meta.json")))
                MetaJson.WriteObject(stream, meta);
        }

        private List<FileInfo> Revisions(string id)
            => new DirectoryInfo(FileDir(id)).GetFiles("*.rev").OrderBy(f => f.Name, StringComparer.Ordinal).ToList();

        private static string Time(FileInfo file) => Json(file.LastWriteTimeUtc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"));

        private string FileJson(string id, string fields)
        {
            Meta meta = ReadMeta(id);
            var revisions = Revisions(id);
            var head = revisions.Last();
            var values = new List<KeyValuePair<string, string>>
            {
                Pair("kind", Json("drive#file")), Pair("id", Json(id)), Pair("name", Json(meta.Name)),
                Pair("mimeType", Json(meta.MimeType ?? "application/octet-stream")),
                Pair("size", Json(head.Length.ToString())), Pair("version", Json(revisions.Count.ToString())),
                Pair("headRevisionId", Json(Path.GetFileNameWithoutExtension(head.Name))), Pair("modifiedTime", Time(head))
            };
            if (meta.AppProperties != null && meta.AppProperties.Count > 0)
                values.Add(Pair("appProperties", "{" + string.Join(",", meta.AppProperties.Select(p => Json(p.Key) + ":" + Json(p.Value))) + "}"));
            return Object(values, fields, "kind", "id", "name", "mimeType");
        }

        private static string RevisionJson(FileInfo revision, string fields) => Object(new List<KeyValuePair<string, string>>
        {
            Pair("kind", Json("drive#revision")), Pair("id", Json(Path.GetFileNameWithoutExtension(revision.Name))),
            Pair("modifiedTime", Time(revision)), Pair("size", Json(revision.Length.ToString()))
        }, fields, "kind", "id", "modifiedTime");

        private void ListFiles(HttpListenerContext context)
        {
            string q = context.Request.QueryString["q"];
            // Only the query trashed = false, spacing aside, is understood and any other q gets
            // 400 here, while Google Drive evaluates its full search-query language.
            if (q != null && Regex.Replace(q, "\\s", "") != "trashed=false")
            {
                Error(context, 400, "Invalid Value: q");
                return;
            }
            string fields = context.Request.QueryString["fields"], inner = Inner(fields, "files");
            // The page token is the plain offset of the first file to list, where Google Drive
            // hands out opaque tokens; a missing or unparsable token starts at 0.
            int.TryParse(context.Request.QueryString["pageToken"], out int start);
            int size = int.TryParse(context.Request.QueryString["pageSize"], out int n) ? Math.Min(n, 1000) : 100;
            var ids = (Directory.Exists(_root) ? Directory.GetDirectories(_root).Select(Path.GetFileName).Where(Exists) : Enumerable.Empty<string>())
                .OrderBy(id => ReadMeta(id).Name, StringComparer.Ordinal).ThenBy(id => id, StringComparer.Ordinal).ToList();
            string next = start + size < ids.Count && (fields == null || fields.Contains("nextPageToken")) ? ",\"nextPageToken\":\"" + (start + size) + "\"" : "";
            Reply(context, 200, "{\"kind\":\"drive#fileList\"" + next + ",\"files\":[" + string.Join(",", ids.Skip(start).Take(size).Select(id => FileJson(id, inner))) + "]}");
        }

        private void GetFile(HttpListenerContext context, string id)
        {
            if (!Exists(id))
                Error(context, 404, "File not found: " + id + ".");
            else if (context.Request.QueryString["alt"] == "media")
                WebServer.Reply(context, 200, File.ReadAllBytes(Revisions(id).Last().FullName), "application/octet-stream");
            else
                Reply(context, 200, FileJson(id, context.Request.QueryString["fields"]));
        }

        private void DeleteFile(HttpListenerContext context, string id)
        {
            if (!Exists(id))
            {
                Error(context, 404, "File not found: " + id + ".");
                return;
            }
            Directory.Delete(FileDir(id), true);
            context.Response.StatusCode = 204;
            context.Response.Close();
        }

        private void ListRevisions(HttpListenerContext context, string id)
        {
            if (!Exists(id))
            {
                Error(context, 404, "File not found: " + id + ".");
                return;
            }
            string inner = Inner(context.Request.QueryString["fields"], "revisions");
            Reply(context, 200, "{\"kind\":\"drive#revisionList\",\"revisions\":[" + string.Join(",", Revisions(id).Select(r => RevisionJson(r, inner))) + "]}");
        }

        private void GetRevision(HttpListenerContext context, string id, string revisionId)
        {
            var revision = Exists(id) ? Revisions(id).FirstOrDefault(r => Path.GetFileNameWithoutExtension(r.Name) == revisionId) : null;
            if (revision == null)
                Error(context, 404, "Revision not found: " + revisionId + ".");
            else if (context.Request.QueryString["alt"] == "media")
                WebServer.Reply(context, 200, File.ReadAllBytes(revision.FullName), "application/octet-stream");
            else
                Reply(context, 200, RevisionJson(revision, context.Request.QueryString["fields"]));
        }

        /// <summary>The first request of a resumable create (POST) or update (PATCH): metadata in, session address out.</summary>
        private void StartUpload(HttpListenerContext context, string id)
        {
            // Only uploadType=resumable is served; Google Drive also takes simple (media) and
            // multipart uploads, which get 400 here.
            if (context.Request.QueryString["uploadType"] != "resumable")
            {
                Error(context, 400, "Only resumable uploads are served here.");
                return;
            }
            if (id != null && !Exists(id))
            {
                Error(context, 404, "File not found: " + id + ".");
                return;
            }
            byte[] body = Body(context);
            Meta meta = body.Length == 0 ? new Meta() : (Meta)MetaJson.ReadObject(new MemoryStream(body));
            Directory.CreateDirectory(_root);
            string uploadId = Guid.NewGuid().ToString("N");
            _uploads[uploadId] = new Upload
            {
                FileId = id, Meta = meta, Fields = context.Request.QueryString["fields"],
                PartPath = Path.Combine(_root, uploadId + ".part")
            };
            File.WriteAllBytes(_uploads[uploadId].PartPath, new byte[0]);
            var location = new UriBuilder(context.Request.Url) { Query = "uploadType=resumable&upload_id=" + uploadId };
            context.Response.AddHeader("Location", location.Uri.AbsoluteUri);
            Reply(context, 200, "");
        }

        /// <summary>A chunk of a resumable upload ("Content-Range: bytes a-b/total" or "bytes */total").</summary>
        private void PutChunk(HttpListenerContext context, string uploadId)
        {
            if (!_uploads.TryGetValue(uploadId, out Upload upload))
            {
                Error(context, 404, "No such upload session.");
                return;
            }
            byte[] body = Body(context);
            var range = Regex.Match(context.Request.Headers["Content-Range"] ?? "", @"^bytes (?:(\d+)-\d+|\*)/(\d+|\*)$");
            if (!range.Success || range.Groups[1].Success && long.Parse(range.Groups[1].Value) != upload.Received)
            {
                Error(context, 400, "Bad Content-Range.");
                return;
            }
            using (var part = new FileStream(upload.PartPath, FileMode.Append))
                part.Write(body, 0, body.Length);
            upload.Received += body.Length;
            if (range.Groups[2].Value == "*" || upload.Received < long.Parse(range.Groups[2].Value))
            {
                if (upload.Received > 0)
                    context.Response.AddHeader("Range", "bytes=0-" + (upload.Received - 1));
                Reply(context, 308, "");
                return;
            }
            _uploads.TryRemove(uploadId, out _);
            string id = upload.FileId ?? Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(FileDir(id));
            Meta meta = upload.FileId == null ? new Meta() : ReadMeta(id);
            meta.Name = upload.Meta.Name ?? meta.Name ?? "Untitled";
            meta.MimeType = upload.Meta.MimeType ?? meta.MimeType ?? context.Request.Headers["X-Upload-Content-Type"];
            if (upload.Meta.AppProperties != null)
            {
                meta.AppProperties = meta.AppProperties ?? new Dictionary<string, string>();
                foreach (var pair in upload.Meta.AppProperties)
                    meta.AppProperties[pair.Key] = pair.Value;
            }
            WriteMeta(id, meta);
            File.Move(upload.PartPath, Path.Combine(FileDir(id), (Revisions(id).Count + 1).ToString("D4") + ".rev"));
            Reply(context, 200, FileJson(id, upload.Fields));
        }

        /// <summary>The request body, unpacked when the client sent it gzipped.</summary>
        private static byte[] Body(HttpListenerContext context)
        {
            if (context.Request.Headers["Content-Encoding"] != "gzip")
                return WebServer.ReadBody(context);
            using (var gzip = new GZipStream(context.Request.InputStream, CompressionMode.Decompress))
            using (var ms = new MemoryStream())
            {
                gzip.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private static KeyValuePair<string, string> Pair(string key, string json) => new KeyValuePair<string, string>(key, json);

        /// <summary>The object with the fields asked for ("a,b" or "*"), or with the default fields.</summary>
        private static string Object(List<KeyValuePair<string, string>> values, string fields, params string[] defaults)
        {
            // Fields are split on commas as flat names, so a sub-selection such as
            // appProperties/key or a nested parenthesised list is not understood here as it is by
            // Google Drive; only the list calls pull out files(...) or revisions(...), through
            // Inner.
            var wanted = fields == null ? defaults : fields.Split(',').Select(f => f.Trim()).ToArray();
            return "{" + string.Join(",", values.Where(v => wanted.Contains("*") || wanted.Contains(v.Key)).Select(v => Json(v.Key) + ":" + v.Value)) + "}";
        }

        /// <summary>"files(name, id)" gives "name, id" for the list member; null when not asked.</summary>
        private static string Inner(string fields, string member)
        {
            var m = Regex.Match(fields ?? "", Regex.Escape(member) + @"\(([^)]*)\)");
            return m.Success ? m.Groups[1].Value : null;
        }

        private static string Json(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s)
                sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
            return sb.Append('"').ToString();
        }

        private static void Reply(HttpListenerContext context, int status, string json) => WebServer.Reply(context, status, json);

        private static void Error(HttpListenerContext context, int status, string message)
            => Reply(context, status, "{\"error\":{\"code\":" + status + ",\"message\":" + Json(message) + ",\"errors\":[{\"message\":" + Json(message) + "}]}}");
    }
}
