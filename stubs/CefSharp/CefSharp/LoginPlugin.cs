// Stand-in for the CefSharp browser engine (not served): the members that 010 RenbeRen.LoginPlugin uses, namely
// the popup, request and cookie handler contracts, the message that a page posts, and script evaluation. There is
// no script engine and no cookie store: an evaluation reports that it cannot run, a cookie visit finds none.
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace CefSharp
{
    public enum WindowOpenDisposition
    {
        Unknown,
        CurrentTab,
        SingletonTab,
        NewForegroundTab,
        NewBackgroundTab,
        NewPopup,
        NewWindow,
        SaveToDisk,
        OffTheRecord,
        IgnoreAction
    }

    public enum CefTerminationStatus
    {
        AbnormalTermination,
        ProcessWasKilled,
        ProcessCrashed,
        OutOfMemory
    }

    public partial interface IBrowser
    {
        int Identifier { get; }
        IBrowserHost GetHost();
    }

    public partial interface IBrowserHost
    {
        void CloseBrowser(bool forceClose);
    }

    public partial interface IPopupFeatures
    {
        int? Width { get; }
        int? Height { get; }
    }

    public partial interface IWindowInfo { }
    public partial interface IBrowserSettings { }
    public partial interface IResourceRequestHandler { }
    public partial interface IAuthCallback { }
    public partial interface ISslInfo { }
    public partial interface IRequestCallback { }
    public partial interface ISelectClientCertificateCallback { }

    public partial interface IRequestHandler
    {
        bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture);
        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
        bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback);
        bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback);
        bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback);
        void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status, int errorCode, string errorMessage);
        void OnDocumentAvailableInMainFrame(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public partial interface ILifeSpanHandler
    {
        /// <summary>Returns true to cancel the popup (the handler shows it its own way).</summary>
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo,
            IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public partial class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public partial interface ICookieVisitor : IDisposable
    {
        /// <summary>Called for each cookie; returns false to stop the visit.</summary>
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public partial interface ICookieManager
    {
        bool VisitAllCookies(ICookieVisitor visitor);
        bool VisitUrlCookies(string url, bool includeHttpOnly, ICookieVisitor visitor);
    }

    /// <summary>The stand-in keeps no cookies: a visit ends at once with the visitor disposed, as when there are none.</summary>
    public partial class CookieManager : ICookieManager
    {
        public bool VisitAllCookies(ICookieVisitor visitor)
        {
            visitor.Dispose();
            return true;
        }

        public bool VisitUrlCookies(string url, bool includeHttpOnly, ICookieVisitor visitor) => VisitAllCookies(visitor);
    }

    public static partial class Cef
    {
        private static readonly CookieManager GlobalCookieManager = new CookieManager();

        public static ICookieManager GetGlobalCookieManager() => GlobalCookieManager;
    }

    /// <summary>A message that the page posted with cefSharp.postMessage.</summary>
    public partial class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public JavascriptMessageReceivedEventArgs(IBrowser browser, IFrame frame, object message)
        {
            Browser = browser;
            Frame = frame;
            Message = message;
        }

        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public object Message { get; }
    }

    public partial class JavascriptResponse
    {
        public bool Success { get; set; }
        public object Result { get; set; }
        public string Message { get; set; }
    }

    public static partial class WebBrowserExtensions
    {
        /// <summary>The stand-in has no script engine: the evaluation fails with a message that says so.</summary>
        public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string script)
            => Task.FromResult(new JavascriptResponse { Success = false, Message = "No script engine in the CefSharp stand-in" });

        /// <summary>
        /// Unlike CefSharp's Reload, which loads the current page again, this sets Address to the
        /// frame's URL. After a committed load, Address already holds that same string, so the
        /// property does not change and nothing is fetched. Before any load the URL is null, and
        /// the load is ignored.
        /// </summary>
        public static void Reload(this IWebBrowser browser) => browser.Load(browser.GetBrowser().MainFrame.Url);
    }
}

namespace CefSharp.Handler
{
    /// <summary>The defaults of the other request callbacks: nothing is changed or cancelled.</summary>
    public partial class RequestHandler
    {
        bool IRequestHandler.OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture) => false;
        IResourceRequestHandler IRequestHandler.GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling) => null;
        bool IRequestHandler.GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback) => false;
        bool IRequestHandler.OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback) => false;
        bool IRequestHandler.OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback) => false;
        void IRequestHandler.OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status, int errorCode, string errorMessage) { }
        void IRequestHandler.OnDocumentAvailableInMainFrame(IWebBrowser chromiumWebBrowser, IBrowser browser) { }
        void IRequestHandler.OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser) { }
    }
}
