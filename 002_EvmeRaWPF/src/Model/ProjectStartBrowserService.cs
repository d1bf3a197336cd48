/*
 * Links the browser to a host process over a local named pipe whose name comes from the session
 * ID. It reacts to three-letter codes that follow the first '?' in the page address. When loading
 * finishes, WSN or QGU opens the guide or news link from projectstartBrowserData. An address
 * change carrying EXI, NEW, SCH, TMP, OPE or GID writes a projectstartResult XML, sends nocommand
 * over the pipe and closes. FAV and REM instead pass the query to the host and handle its reply.
 */
using CefSharp;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml.Serialization;


namespace EvmeRa.WPF.Model
{
    internal class ProjectStartBrowserService : BrowserServiceBase
    {
        /// <summary>
        /// OnClosing uses this to check that the host window handle from the input data still
        /// refers to a window before writing to the pipe.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "IsWindow", SetLastError = true)]
        static extern bool IsWindow(IntPtr hWnd);

        /// <summary>
        /// A single client stream is shared by all handlers, and each connects it lazily. Connect
        /// without a timeout waits until the host's pipe server accepts.
        /// </summary>
        NamedPipeClientStream _pipeStream;

        public ProjectStartBrowserService(browserData inputData, string url, string sessionID) : base(inputData, url)
        {
            string pipeName = "EvmeRaWPF_" + sessionID;
            _pipeStream = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
        }

        public override void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            if (e.IsLoading)
            {
                return;
            }

            // Throws when the service was built with plain browserData, since the two links exist
            // only on the derived type.
            if (!(_inputData is projectstartBrowserData))
            {
                throw new Exception("Wrong input data.");
            }

            projectstartBrowserData PsBrowserData = (projectstartBrowserData)_inputData;

            
            var path = e.Browser.MainFrame.Url;
            // indexOfSlash holds the position of the first '?', and an address without one is
            // ignored.
            int indexOfSlash = path.IndexOf("?");
            if (indexOfSlash == -1)
            {
                return;
            }

            path = path.Substring(indexOfSlash + 1);

            // Math.Min keeps a short query from failing: ?AB yields AB, which matches no code.
            var instruction = path.Substring(0, Math.Min(3, path.Length));

            if (instruction == "WSN")
            {
                Process.Start(new ProcessStartInfo(PsBrowserData.guideLink));
                return;
            }
            
            if (instruction == "QGU")
            {
                Process.Start(new ProcessStartInfo(PsBrowserData.newsLink));
                return;
            }

        }

        public override async Task OnAddressChangedAsync(string newUrl)
        {
            int indexOfSlash = newUrl.IndexOf("?");
            if (indexOfSlash == -1)
            {
                return;
            }

            newUrl = newUrl.Substring(indexOfSlash + 1);

            var strCommand = newUrl.Substring(0, Math.Min(3, newUrl.Length));

            if (strCommand == "EXI" || strCommand == "NEW" || strCommand == "SCH" || strCommand == "TMP" || strCommand == "OPE" || strCommand == "GID")
            {
                String id = "";
                if (strCommand == "GID")
                {
                    // Skips the code and the one character after it, so the query GID=1234 gives
                    // the id 1234.
                    id = newUrl.Substring(4);
                }


                projectstartResult pr = new projectstartResult();
                pr._action = strCommand;
                pr._guid = id;

                XmlSerializer ser = new XmlSerializer(typeof(projectstartResult));

                // The result file is complete before the host is notified and before CloseApp, and
                // CloseApp still runs if the pipe write fails.
                using (var stream = File.Create(_resultFilePath))
                {
                    ser.Serialize(stream, pr);
                }


                try
                {
                    if (!_pipeStream.IsConnected)
                    {
                        _pipeStream.Connect();
                    }
                    StreamWriter sw = new StreamWriter(_pipeStream);
                    await sw.WriteAsync("nocommand");
                    
                    await sw.FlushAsync();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Error: " + ex.Message);
                }

                CloseApp();
            }
            else if (strCommand.IndexOf("FAV") != -1 || strCommand.IndexOf("REM") != -1)
            {
                try
                {
                    if (!_pipeStream.IsConnected)
                    {
                        _pipeStream.Connect();
                    }
                    StreamWriter sw = new StreamWriter(_pipeStream);
                    await sw.WriteAsync(newUrl);
                    
                    await sw.FlushAsync();
                    StreamReader sr = new StreamReader(_pipeStream);
                    string message = "";
                    
                    message = await sr.ReadLineAsync();
                    // For REM, the host's line becomes a Yes/No question. The choice goes back as
                    // YES or NO, and the host's next line is read. FAV takes no further step.
                    if (strCommand.IndexOf("REM") != -1)
                    {
                        var result = System.Windows.Forms.MessageBox.Show(message, "", System.Windows.Forms.MessageBoxButtons.YesNo);
                        if (result == System.Windows.Forms.DialogResult.Yes)
                        {
                            message = "YES";
                        }
                        else if (result == System.Windows.Forms.DialogResult.No)
                        {
                            message = "NO";
                        }
                        await sw.WriteAsync(message);
                        await sw.FlushAsync();
                        message = "";
                        sr = new StreamReader(_pipeStream);
                        message = await sr.ReadLineAsync();
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Error: " + ex.Message);
                }
            }
        }

        public override async void OnClosing()
        {
            // async void means callers cannot await this pipe write, and any failure in it is
            // swallowed.
            if (IsWindow(new IntPtr(_inputData.hwnd)))
            {
                try
                {
                    if (!_pipeStream.IsConnected)
                    {
                        _pipeStream.Connect();
                    }
                    StreamWriter sw = new StreamWriter(_pipeStream);
                    await sw.WriteAsync("nocommand");
                    await sw.FlushAsync();
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Executed when a download is completed.
        /// </summary>
        public override void OnDownloadCompleted(DownloadCompletedEventArgs e, bool multipleDownload)
        {
            // Unlike the address commands, this writes the bare downloaded path as plain text, not
            // XML.
            File.WriteAllText(_resultFilePath, e.FullPath);
            CloseApp();
        }
    }
}
