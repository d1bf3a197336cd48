/*
 * Contract that each browser service fulfils for a CefSharp window. It raises close and download
 * events, supplies the start address and filters navigation. It also handles address,
 * loading-state, download and closing notifications, with both synchronous and Task-returning
 * forms for address changes and downloads.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using CefSharp;

namespace EvmeRa.WPF.Model
{
	public interface IBrowserService
	{
		event EventHandler CloseApplication;
		event EventHandler<DownloadCompletedEventArgs> DownloadCompletedEvent;
		HWNDWrapper AppHwnd { get; set; }
		string GetDefaultAddress();
		/// <summary>
		/// Decides per request whether navigation may proceed, given the frame, the user-gesture
		/// flag and the redirect flag.
		/// </summary>
		bool AllowBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);
		void OnAddressChanged(string newUrl);
		void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e);
		Task OnAddressChangedAsync(string newUrl);
		Task OnDownloadCompletedAsync(DownloadCompletedEventArgs e, bool multipleDownload);
		void OnClosing();
		void OnDownloadCompleted(DownloadCompletedEventArgs e, bool multipleDownload);
	}
}
