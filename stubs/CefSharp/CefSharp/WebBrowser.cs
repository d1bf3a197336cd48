// Stand-in for the CefSharp browser engine (not served): the browser, frame and request types that the parts
// use, with their event data. There is no Chromium behind them: CefSharp.Wpf's ChromiumWebBrowser fetches a page
// as text and raises the load events in CEF's order.
using System;
using System.Threading.Tasks;

namespace CefSharp
{
    public partial interface IWebBrowser
    {
        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        event EventHandler<LoadErrorEventArgs> LoadError;
        bool CanExecuteJavascriptInMainFrame { get; }
        IJavascriptObjectRepository JavascriptObjectRepository { get; }
        IDownloadHandler DownloadHandler { get; set; }
        IRequestHandler RequestHandler { get; set; }
        void Load(string url);
        /// <summary>Shows the given HTML as the page of the given address, without fetching it.</summary>
        void LoadHtml(string html, string url);
        IBrowser GetBrowser();
    }

    public partial interface IBrowser
    {
        IFrame MainFrame { get; }
        void StopLoad();
    }

    public partial interface IFrame
    {
        string Url { get; }
        bool IsMain { get; }
        Task<string> GetSourceAsync();
        /// <summary>Runs the script in the page without waiting for a result.</summary>
        void ExecuteJavaScriptAsync(string code);
    }

    public enum TransitionType
    {
        LinkClicked = 0,
        Explicit = 1
    }

    public partial interface IRequest
    {
        string Url { get; }
        TransitionType TransitionType { get; }
    }

    /// <summary>A navigation request as the browser hands it to the request handler.</summary>
    public partial class Request : IRequest
    {
        public string Url { get; set; }
        public TransitionType TransitionType { get; set; }
    }

    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        Aborted = -3,
        TimedOut = -7,
        ConnectionRefused = -102,
        ConnectionFailed = -104,
        NameNotResolved = -105
    }

    public partial class LoadingStateChangedEventArgs : EventArgs
    {
        public IBrowser Browser { get; }
        public bool IsLoading { get; }

        public LoadingStateChangedEventArgs(IBrowser browser, bool isLoading)
        {
            Browser = browser;
            IsLoading = isLoading;
        }
    }

    public partial class LoadErrorEventArgs : EventArgs
    {
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public CefErrorCode ErrorCode { get; }
        public string ErrorText { get; }
        public string FailedUrl { get; }

        public LoadErrorEventArgs(IBrowser browser, IFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            Browser = browser;
            Frame = frame;
            ErrorCode = errorCode;
            ErrorText = errorText;
            FailedUrl = failedUrl;
        }
    }

    public partial class FrameLoadEndEventArgs : EventArgs
    {
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }

        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            Url = frame.Url;
            HttpStatusCode = httpStatusCode;
        }
    }
}
