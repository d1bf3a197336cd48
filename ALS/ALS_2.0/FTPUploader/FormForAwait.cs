// The wait window of the open cloud upload (used by 011's ALCloud.UploadFile): shown modally, it sends the file
// to the files endpoint with the bearer token (a multipart form, field "file"), shows the progress, keeps the
// server's response and closes itself when the upload has ended. The result is "" when the upload failed.
using System;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace ALS_2._0.FTPUploader
{
    public class FormForAwait : Form
    {
        private readonly string _url;
        private readonly string _filePath;
        private readonly string _token;
        private readonly ProgressBar _progress = new ProgressBar { Location = new Point(12, 36), Size = new Size(336, 20) };
        private string _result = "";

        public FormForAwait(string url, string filePath, string token)
        {
            _url = url;
            _filePath = filePath;
            _token = token;
            Text = "Uploading";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 68);
            Controls.Add(new Label { Text = "Uploading " + System.IO.Path.GetFileName(filePath) + "...", Location = new Point(12, 10), AutoSize = true });
            Controls.Add(_progress);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var client = new WebClient();
            client.Headers[HttpRequestHeader.Authorization] = "Bearer " + _token;
            client.UploadProgressChanged += (s, a) =>
                _progress.Value = a.TotalBytesToSend > 0 ? (int)Math.Min(100, a.BytesSent * 100 / a.TotalBytesToSend) : 0;
            client.UploadFileCompleted += (s, a) =>
            {
                if (a.Error == null)
                    _result = Encoding.UTF8.GetString(a.Result);
                client.Dispose();
                Close();
            };
            client.UploadFileAsync(new Uri(_url), _filePath);
        }

        public string GetResult()
        {
            return _result;
        }
    }
}
