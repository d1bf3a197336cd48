/*
 * Reports each finished download to a host process. It first writes a showroomResult XML to the
 * result file, then tells the host, over a named pipe named from the session ID, whether this was
 * a single or multiple download.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    internal class ShowroomBrowserService : BrowserServiceBase
    {

        [DllImport("user32.dll", EntryPoint = "IsWindow", SetLastError = true)]
        static extern bool IsWindow(IntPtr hWnd);

        NamedPipeClientStream pipeStream;
        private bool _multipleDownload;

        public ShowroomBrowserService(browserData inputData, string url) : base(inputData, url)
        {
            string pipeName = "EvmeRaWPF_" + inputData.sessionID;
            pipeStream = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
        }

        public override void OnAddressChanged(string newUrl)
        {
        }

        /// <summary>
        /// Executed when a download is completed.
        /// </summary>
        public override async Task OnDownloadCompletedAsync(DownloadCompletedEventArgs e, bool multipleDownload)
        {
            // The flag is stored and copied into the result each time, so every download
            // overwrites the result file with its own data.
            _multipleDownload = multipleDownload;
            var res = new showroomResult();
            res._downloadedFilePath = e.FullPath;
            res._url = e.Url;
            res._multipleDownload = _multipleDownload;

            using (FileStream fs = File.Create(_resultFilePath))
            {
                XmlSerializer writer = new XmlSerializer(typeof(showroomResult));
                writer.Serialize(fs, res);
            }

            // Any pipe failure, including a failed connect, closes the application.
            try
            {
                if (!pipeStream.IsConnected)
                {
                    pipeStream.Connect();
                }
                StreamWriter sw = new StreamWriter(pipeStream);
                // A single download closes the application as soon as the host is notified. In
                // multiple mode, the service waits for one line from the host and stays open for
                // further downloads.
                if (!_multipleDownload)
                {
                    await sw.WriteAsync("single");
                    await sw.FlushAsync();
                    CloseApp();
                }
                else
                {
                    await sw.WriteAsync("multiple");
                    await sw.FlushAsync();
                    await new StreamReader(pipeStream).ReadLineAsync();
                }
            }
            catch (Exception ex){ CloseApp(); }
        }

        public override async void OnClosing()
        {
            // Notifies the host only while its window handle is still valid, and errors are
            // ignored.
            if (IsWindow(new IntPtr(_inputData.hwnd)))
            {
                try
                {
                    if (!pipeStream.IsConnected)
                    {
                        pipeStream.Connect();
                    }
                    StreamWriter sw = new StreamWriter(pipeStream);
                    await sw.WriteAsync("nocommand");
                    await sw.FlushAsync();
                }
                catch (Exception ex) { }
            }
        }
    }
}
