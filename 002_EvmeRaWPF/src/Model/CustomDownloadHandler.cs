/*
 * Lets every download proceed and saves each file, without a dialog, into one folder under the
 * name the browser suggests. When a download ends, it raises DownloadCompleted with the file's
 * full path, the originating URL and the HTML source of the page shown at that moment, all carried
 * by the immutable DownloadCompletedEventArgs.
 */
using CefSharp;
using System;
using System.IO;
using System.Threading.Tasks;
using CefSharp.Web;

namespace EvmeRa.WPF.Model
{
    public class CustomDownloadHandler : IDownloadHandler
    {
        public event DownloadCompletedEventHandler DownloadCompleted;

        public delegate void DownloadCompletedEventHandler(object sender, DownloadCompletedEventArgs e);

        private readonly string _downloadFolderPath;

        public CustomDownloadHandler(string downloadFolderPath)
        {
            _downloadFolderPath = downloadFolderPath;
        }

        /// <inheritdoc />
        public bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod)
        {
            return true;
        }

        /// <inheritdoc />
        public bool OnBeforeDownload(
            IWebBrowser chromiumWebBrowser,
            IBrowser browser,
            DownloadItem downloadItem,
            IBeforeDownloadCallback callback)
        {
            // Without a usable callback, no path is set and false is returned.
            if (callback == null || callback.IsDisposed)
            {
                return false;
            }

            using (callback)
            {
                // The using block disposes the callback once Continue is called. False suppresses
                // the save dialog, so a suggested name of report.pdf is saved as report.pdf inside
                // the download folder.
                callback.Continue(Path.Combine(_downloadFolderPath, downloadItem.SuggestedFileName), false);
            }

            return true;
        }

        public async Task<string> GetSource(IWebBrowser wb)
        {
            string htmlSource = await wb.GetSourceAsync();

            return htmlSource;
        }

        /// <inheritdoc />
        public async void OnDownloadUpdated(
            IWebBrowser chromiumWebBrowser,
            IBrowser browser,
            DownloadItem downloadItem,
            IDownloadItemCallback callback)
        {
            // The IsComplete method returns true if the download has been finished either success of failure.
            if (!downloadItem.IsComplete)
            {
                // Progress updates are ignored, so subscribers hear only about the final update.
                return;
            }

            var url = downloadItem.OriginalUrl;
            // Because of this await, the event fires only after the page source has been fetched.
            // HtmlSource holds the browser's current page, not the content of the downloaded file.
            var html = await GetSource(chromiumWebBrowser);

            DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs(downloadItem.FullPath, html, url));
        }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public string FullPath { get; }
        public string HtmlSource { get; }
        public string Url { get; }

        public DownloadCompletedEventArgs(string fullPath, string htmlSource, string url)
        {
            FullPath = fullPath;
            HtmlSource = htmlSource;
            Url = url;
        }
    }
}
