// The transfer engine of the .NET helpers: sends queued files to an FTP server, or fetches them from it into the
// download folder. The server is "host[:port][/folder]" or a full ftp:// address; protocol "ftps" adds TLS,
// anything else is plain FTP. A batch consumes its queue: the list is emptied when the batch has ended.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace FTPUploader
{
    public class FTPUploader
    {
        /// <summary>Where downloaded files are written (ProgressForm.SetDownloadFolder); the working folder when unset.</summary>
        public static string DownloadFolder = "";

        /// <summary>Why the last transfer failed.</summary>
        public string LastError { get; private set; }

        /// <summary>progress, when given, gets the file in transfer and the percentage of the whole batch.</summary>
        public bool uploadFiles(string server, string user, string pass, string protocol, List<string> files, Action<string, int> progress)
            => Transfer(server, user, pass, protocol, files, progress, true);

        public bool downloadFiles(string server, string user, string pass, string protocol, List<string> files, Action<string, int> progress)
            => Transfer(server, user, pass, protocol, files, progress, false);

        private bool Transfer(string server, string user, string pass, string protocol, List<string> files, Action<string, int> progress, bool upload)
        {
            try
            {
                for (int i = 0; i < files.Count; i++)
                {
                    string name = files[i];
                    Action<long, long> fileProgress = (done, total) =>
                        progress?.Invoke(name, (int)((i * 100 + (total > 0 ? done * 100 / total : 0)) / files.Count));
                    if (upload)
                        Upload(Request(server, protocol, user, pass, Path.GetFileName(name), WebRequestMethods.Ftp.UploadFile), name, fileProgress);
                    else
                        Download(Request(server, protocol, user, pass, name, WebRequestMethods.Ftp.DownloadFile),
                            Path.Combine(DownloadFolder ?? "", Path.GetFileName(name)), fileProgress);
                }
                progress?.Invoke("", 100);
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
            finally
            {
                files.Clear();
            }
        }

        private static FtpWebRequest Request(string server, string protocol, string user, string pass, string remotePath, string method)
        {
            string address = server.Contains("://") ? server : "ftp://" + server;
            var request = (FtpWebRequest)WebRequest.Create(new Uri(address.TrimEnd('/') + "/" + remotePath.Replace('\\', '/').TrimStart('/')));
            request.Method = method;
            request.Credentials = new NetworkCredential(user, pass);
            request.EnableSsl = string.Equals(protocol, "ftps", StringComparison.OrdinalIgnoreCase);
            request.UseBinary = true;
            return request;
        }

        private static void Upload(FtpWebRequest request, string file, Action<long, long> progress)
        {
            using (var source = File.OpenRead(file))
            {
                using (var target = request.GetRequestStream())
                    Copy(source, target, source.Length, progress);
                request.GetResponse().Close();
            }
        }

        private static void Download(FtpWebRequest request, string file, Action<long, long> progress)
        {
            using (var response = (FtpWebResponse)request.GetResponse())
            using (var source = response.GetResponseStream())
            using (var target = File.Create(file))
                Copy(source, target, response.ContentLength, progress);
        }

        private static void Copy(Stream source, Stream target, long total, Action<long, long> progress)
        {
            var buffer = new byte[81920];
            long done = 0;
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                target.Write(buffer, 0, read);
                done += read;
                progress(done, total);
            }
        }
    }
}
