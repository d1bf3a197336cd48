// Stand-in for the CefSharp browser engine (not served): the members of the WPF browser control that
// 010 RenbeRen.LoginPlugin uses. The control is ready as soon as it exists; it has one browser, whose host closes it.
// Without a script engine no page posts messages, so JavascriptMessageReceived is never raised.
using System;
using System.Threading;

namespace CefSharp.Wpf
{
    public partial class ChromiumWebBrowser : IDisposable, IBrowserHost
    {
        private static int _lastIdentifier;
        private readonly int _identifier = Interlocked.Increment(ref _lastIdentifier);

        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public bool IsBrowserInitialized => !IsDisposed;

        public bool IsDisposed { get; private set; }

        int IBrowser.Identifier => _identifier;

        IBrowserHost IBrowser.GetHost() => this;

        void IBrowserHost.CloseBrowser(bool forceClose)
        {
            LifeSpanHandler?.DoClose(this, this);
            LifeSpanHandler?.OnBeforeClose(this, this);
            Dispose();
        }

        /// <summary>Stops any navigation in progress; the control loads nothing more.</summary>
        public void Dispose()
        {
            _navigation++;
            IsDisposed = true;
        }
    }
}
