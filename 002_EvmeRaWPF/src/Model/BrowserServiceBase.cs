using CefSharp;
using System;
using System.Threading.Tasks;

namespace EvmeRa.WPF.Model
{
    public abstract class BrowserServiceBase : IBrowserService
    {
        protected readonly string _resultFilePath;
        protected readonly string _url;

        protected browserData _inputData;

        public event EventHandler CloseApplication;
        public event EventHandler<DownloadCompletedEventArgs> DownloadCompletedEvent;

        public HWNDWrapper AppHwnd { get; set; } = null;

        public BrowserServiceBase(browserData inputData, string url)
        {
            this._inputData = inputData;
            _resultFilePath = inputData.resultFile;
            _url = url;
        }

        public string GetDefaultAddress()
        {
            return _url;
        }

        /// <summary>
        /// Notifies the client application about a close command.
        /// </summary>
        protected void CloseApp()
        {
            CloseApplication?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the client application about a filename where download was completed.
        /// </summary>
        /// <param name="e">Data of the completed download.</param>
        protected void DownloadCompleted(DownloadCompletedEventArgs e)
        {
            DownloadCompletedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when an IWebBrowser has finished loading.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LoadingStateChangedEventArgs"/> instance containing the event data.</param>
        public virtual void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
        }

        /// <summary>
        /// Occurs when a frame-initiated navigation is about to occur.
        /// </summary>
        /// <param name="chromiumWebBrowser">The Chromium web browser.</param>
        /// <param name="browser">The browser.</param>
        /// <param name="frame">The frame for which the navigation is about to occur.</param>
        /// <param name="request">Object that manages navigation state and request specific data in new network requests.</param>
        /// <param name="userGesture">
        /// When set to true the current navigation was initiated through user gesture.
        /// When set to false the current navigation was not initiated through user gesture (i.e. popup window.)
        /// </param>
        /// <param name="isRedirect">
        /// When set to true the current navigation is a result of redirect.
        /// When set to false the current main navigation is through request from current frame or through request from
        /// another frame.
        /// </param>
        /// <returns>true to allow the navigation to proceed, false to cancel the navigation.</returns>
        public virtual bool AllowBrowse(
            IWebBrowser chromiumWebBrowser,
            IBrowser browser,
            IFrame frame,
            IRequest request,
            bool userGesture,
            bool isRedirect)
        {
            return true;
        }

        /// <summary>
        /// Executed when the address of the browser (currently loaded web page URL) has changed.
        /// </summary>
        /// <param name="newUrl"></param>
        public virtual void OnAddressChanged(string newUrl)
        {
        }

        /// <summary>
        /// Same as OnAddressChanged but asynchronous.
        /// </summary>
        /// <param name="newUrl"></param>
        public virtual Task OnAddressChangedAsync(string newUrl)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Executed when a download is completed (async).
        /// </summary>
        /// <param name="e"></param>
        public virtual Task OnDownloadCompletedAsync(DownloadCompletedEventArgs e, bool multipleDownload)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Executed when the browser window is closing.
        /// </summary>
        public virtual void OnClosing()
        {
        }

        /// <summary>
        /// Executed when download is completed (sync).
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDownloadCompleted(DownloadCompletedEventArgs e, bool multipleDownload)
        {
        }
    }
}
