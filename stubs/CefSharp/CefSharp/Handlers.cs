// Stand-in for the CefSharp browser engine (not served): the download and request handler contracts that the
// browser calls, with the callbacks it hands to them.
using System;

namespace CefSharp
{
    public partial class DownloadItem
    {
        public string OriginalUrl { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public bool IsComplete { get; set; }
    }

    public partial interface IDownloadHandler
    {
        bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod);
        bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public partial interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public partial interface IDownloadItemCallback
    {
    }

    /// <summary>Remembers where the handler chose to save a download; the browser writes it there.</summary>
    public partial class BeforeDownloadCallback : IBeforeDownloadCallback
    {
        public bool IsDisposed { get; private set; }
        /// <summary>Null until Continue is called, which means the download is not wanted.</summary>
        public string DownloadPath { get; private set; }
        public bool ShowDialog { get; private set; }

        public void Continue(string downloadPath, bool showDialog)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(BeforeDownloadCallback));
            DownloadPath = downloadPath ?? "";
            ShowDialog = showDialog;
        }

        public void Dispose() => IsDisposed = true;
    }

    public partial class DownloadItemCallback : IDownloadItemCallback
    {
    }

    public partial interface IRequestHandler
    {
        /// <summary>Returns true to cancel the navigation.</summary>
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);
    }
}

namespace CefSharp.Handler
{
    /// <summary>Base request handler: every navigation is allowed unless a subclass cancels it.</summary>
    public partial class RequestHandler : IRequestHandler
    {
        bool IRequestHandler.OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
            => OnBeforeBrowse(chromiumWebBrowser, browser, frame, request, userGesture, isRedirect);

        protected virtual bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
            => false;
    }
}
