/*
 * Watches navigations for a WebLoginWindow. Each URL CEF is about to browse is reported to the
 * window, and the navigation is cancelled when the window claims it as a login callback; every
 * other callback keeps CEF's default behaviour.
 */
using CefSharp;
using System.Security.Cryptography.X509Certificates;

namespace RenbeRen.LoginPlugin.Views.Handlers
{
    /// <summary>导航请求处理器</summary>
    internal class LoginRequestHandler : IRequestHandler
    {
        private readonly WebLoginWindow _window;

        public LoginRequestHandler(WebLoginWindow window)
        {
            _window = window;
        }

        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser,
            IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            // Without a window the navigation is allowed. OnUrlChanged runs before
            // TryHandleCallback, so a callback URL is reported even when it is cancelled, and a
            // true result from TryHandleCallback cancels the navigation.
            if (_window == null)
                return false;

            // Notify URL change
            _window.OnUrlChanged(request.Url);

            // Check if it's a callback URL
            return _window.TryHandleCallback(request.Url);
        }

        public bool OnOpenUrlFromTab(
                IWebBrowser chromiumWebBrowser,
                IBrowser browser,
                IFrame frame,
                string targetUrl,
                WindowOpenDisposition targetDisposition,
                bool userGesture)
        {
            // False lets CEF go on with its default handling of a link opened into a new tab or
            // window.
            return false;
        }

        public IResourceRequestHandler GetResourceRequestHandler(
            IWebBrowser chromiumWebBrowser,
            IBrowser browser,
            IFrame frame,
            IRequest request,
            bool isNavigation,
            bool isDownload,
            string requestInitiator,
            ref bool disableDefaultHandling)
        {
            // Null means no per-resource handler, so requests load normally.
            return null;
        }

        public bool GetAuthCredentials(
            IWebBrowser chromiumWebBrowser,
            IBrowser browser,
            string originUrl,
            bool isProxy,
            string host,
            int port,
            string realm,
            string scheme,
            IAuthCallback callback)
        {
            // False cancels a request that asks for HTTP or proxy authentication instead of
            // prompting for it.
            return false;
        }

        public bool OnCertificateError(
            IWebBrowser chromiumWebBrowser,
            IBrowser browser,
            CefErrorCode errorCode,
            string requestUrl,
            ISslInfo sslInfo,
            IRequestCallback callback)
        {
            // False cancels the request on a certificate error instead of continuing.
            return false;
        }

        public bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser,
     bool isProxy, string host, int port,
     X509Certificate2Collection certificates,
     ISelectClientCertificateCallback callback)
        {
            // False leaves client-certificate selection to CEF's default handling.
            return false;
        }

        /// <summary>
        /// Render-process termination and the two document callbacks below are ignored.
        /// </summary>
        public void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser,
            CefTerminationStatus status,
            int errorCode, string errorMessage)
        {
        }

        public void OnDocumentAvailableInMainFrame(IWebBrowser chromiumWebBrowser,
            IBrowser browser)
        {
        }

        public void OnRenderViewReady(IWebBrowser chromiumWebBrowser,
            IBrowser browser)
        {
        }
    }
}
