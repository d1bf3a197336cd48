// The transfer window of the .NET helpers: lists the files, runs the transfer when it is shown, shows its
// progress, and closes itself when all went well; on a failure it shows why and stays until it is closed.
// Files are queued beforehand (AddFileForUpload / AddFileForDownload) and the window is built with
// (server, user, password, protocol, _, upload). A single upload builds it with (file, server, user, password, _,
// true) instead: when the first argument is a local file, the window sends that file alone, by plain FTP.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FTPUploader
{
    public class ProgressForm : Form
    {
        /// <summary>The queued files, null until one is queued; a batch empties it.</summary>
        public static List<string> _Preparedfiles;

        public bool TransferSuccessful;

        private readonly string _server, _user, _password, _protocol;
        private readonly bool _upload;
        private readonly List<string> _files;
        private readonly Label _status = new Label { Location = new Point(12, 10), Size = new Size(456, 34) };
        private readonly ProgressBar _progress = new ProgressBar { Location = new Point(12, 48), Size = new Size(456, 20) };
        private readonly ListBox _list = new ListBox { Location = new Point(12, 76), Size = new Size(456, 108) };
        private readonly Button _close = new Button { Text = "Close", Location = new Point(393, 192), Enabled = false };

        /// <param name="unused">false at every call; it has no known meaning.</param>
        public ProgressForm(string a, string b, string c, string d, bool unused, bool upload)
        {
            _upload = upload;
            if (upload && File.Exists(a))
            {
                _files = new List<string> { a };
                _server = b; _user = c; _password = d; _protocol = "ftp";
            }
            else
            {
                _files = _Preparedfiles ?? new List<string>();
                _server = a; _user = b; _password = c; _protocol = d;
            }

            Text = upload ? "Upload" : "Download";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(480, 226);
            _list.Items.AddRange(_files.ToArray());
            _close.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { _status, _progress, _list, _close });
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_files.Count == 0)
            {
                _status.Text = "No files to " + (_upload ? "upload." : "download.");
                _close.Enabled = true;
                return;
            }
            _status.Text = (_upload ? "Uploading to " : "Downloading from ") + _server + "...";
            var engine = new FTPUploader();
            Action<string, int> progress = (file, percent) => BeginInvoke((Action)(() =>
            {
                _progress.Value = Math.Min(100, percent);
                if (file != "")
                    _status.Text = (_upload ? "Uploading " : "Downloading ") + Path.GetFileName(file);
            }));
            TransferSuccessful = await Task.Run(() => _upload
                ? engine.uploadFiles(_server, _user, _password, _protocol, _files, progress)
                : engine.downloadFiles(_server, _user, _password, _protocol, _files, progress));
            if (TransferSuccessful)
            {
                Close();
                return;
            }
            _status.Text = "The transfer failed: " + engine.LastError;
            _close.Enabled = true;
        }

        public static void SetDownloadFolder(string path)
        {
            FTPUploader.DownloadFolder = path;
        }

        public static void AddFileForUpload(string file)
        {
            (_Preparedfiles ?? (_Preparedfiles = new List<string>())).Add(file);
        }

        public static void AddFileForDownload(string file)
        {
            (_Preparedfiles ?? (_Preparedfiles = new List<string>())).Add(file);
        }
    }
}
