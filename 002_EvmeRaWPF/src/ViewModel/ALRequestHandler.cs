/*
 * Lets the current browser service veto each navigation before CEF starts it.
 */
using CefSharp;
using CefSharp.Handler;

namespace EvmeRa.WPF.ViewModel
{
    public  class ALRequestHandler : RequestHandler
    {
        private BrowserViewModel _viewModel;

        public ALRequestHandler(BrowserViewModel vm) => this._viewModel = vm;

        protected override bool OnBeforeBrowse(
          IWebBrowser chromiumWebBrowser,
          IBrowser browser,
          IFrame frame,
          IRequest request,
          bool userGesture,
          bool isRedirect)
        {
            // OnBeforeBrowse returns true to cancel, so a refusal from AllowBrowse cancels at
            // once, and an allowed request falls through to the default decision.
            return !this._viewModel.BrowserService.AllowBrowse(chromiumWebBrowser, browser, frame, request, userGesture, isRedirect) || base.OnBeforeBrowse(chromiumWebBrowser, browser, frame, request, userGesture, isRedirect);
        }
    }
}
