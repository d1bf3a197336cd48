// The product's HTTP calls, used by the .NET helpers (011): a plain GET and POST, and the job calls of the
// open cloud service, which carry its token as a bearer. Each returns true with the response body, or false
// with the error (the server's error body when there is one).
using System.IO;
using System.Net;
using System.Text;

namespace ALS.Net
{
    public static class Http
    {
        public static bool SendPost(string url, string data, out string response)
            => Send("POST", url, data, "application/x-www-form-urlencoded", null, out response);

        /// <summary>A GET carries no body: the data, when given, is the query.</summary>
        public static bool SendGet(string url, string data, out string response)
        {
            if (!string.IsNullOrEmpty(data))
                url += (url.Contains("?") ? "&" : "?") + data;
            return Send("GET", url, null, null, null, out response);
        }

        /// <summary>Starts a job on an uploaded file.</summary>
        public static bool ProcessFileInOpenCloud(string url, string fileID, string token, out string response)
            => Send("POST", url, "{\"fileId\":\"" + fileID + "\"}", "application/json", token, out response);

        public static bool GetJobInfo(string url, string token, out string response)
            => Send("GET", url, null, null, token, out response);

        private static bool Send(string method, string url, string body, string contentType, string token, out string response)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                if (token != null)
                    request.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
                if (body != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    request.ContentType = contentType;
                    request.ContentLength = bytes.Length;
                    using (Stream stream = request.GetRequestStream())
                        stream.Write(bytes, 0, bytes.Length);
                }
                using (var reply = request.GetResponse())
                using (var reader = new StreamReader(reply.GetResponseStream()))
                    response = reader.ReadToEnd();
                return true;
            }
            catch (WebException ex)
            {
                response = ex.Message;
                if (ex.Response != null)
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                        response = reader.ReadToEnd();
                return false;
            }
        }
    }
}
