/*
 * Handles a web form window. After a load that leaves "extern::" in the address, the marker is
 * removed, and an http, https or mailto target is handed to the shell. The form then reloads its
 * starting address. An address containing "result_ok" or "result_cancel" is written as a
 * webformResult with _closedByUser 0, and the application closes. Closing without such an address
 * writes _closedByUser 1 instead.
 */
using System;
using CefSharp;
using EvmeRa.WPF.ViewModel;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
	public class WebFormBrowserService : BrowserServiceBase
	{
		/// <summary>
		/// Starts true and is cleared once a result address has been recorded, so OnClosing does
		/// not overwrite that result file.
		/// </summary>
		private bool _closedByUser;

		public WebFormBrowserService(browserData inputData, string url) : base(inputData, url)
		{
			_closedByUser = true;
		}

		public override void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
		{
			if (!e.IsLoading)
			{
				string addr = e.Browser.MainFrame.Url;
				if (addr.Contains("extern::"))
				{
					// Replace removes every occurrence of the marker, not just a leading one.
					string shellExecUrl = addr.Replace("extern::", "");
					// Any other scheme, or a string that is not an absolute URI, is never started;
					// the page is still stopped and reloaded.
					if (IsExternalWebAddress(shellExecUrl))
					{
						Process.Start(shellExecUrl);
					}
					e.Browser.StopLoad();

					if (sender is BrowserViewModel viewModel)
					{
						// Only reloads when the sender is a BrowserViewModel.
						viewModel.browserControl.Load(_url);
					}
				}
			}			
		}
		
		private static bool IsExternalWebAddress(string address)
		{
			return Uri.TryCreate(address, UriKind.Absolute, out Uri uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto);
		}

		public override void OnAddressChanged(string newUrl)
		{
			// Plain substring test, so the markers match anywhere in the address, including the
			// query string.
			if (!newUrl.Contains("result_ok") && !newUrl.Contains("result_cancel"))
				return;

			webformResult result = new webformResult();
			result._url = newUrl;
			result._closedByUser = 0;
			_closedByUser = false;

			using (FileStream serializationStream = File.Create(_resultFilePath))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(webformResult));
				serializer.Serialize(serializationStream, result);
			}

			CloseApp();
		}
		
		public override void OnClosing()
		{
			if (!_closedByUser)
				return;

			webformResult result = new webformResult();
			result._closedByUser = 1;
			result._url = "Closed by user";

			using (FileStream serializationStream = File.Create(_resultFilePath))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(webformResult));
				serializer.Serialize(serializationStream, result);
			}
		}
	}
}
