/*
 * Reports a finished download to another process. It writes an alWarehouseResult XML file, then
 * signals over a named pipe. A "single" message closes this application, while "multiple" waits
 * for a reply line so the window stays open. The most recent address is tracked so it can go into
 * the result. On closing, "nocommand" is sent, but only while the window handle from the input
 * data still exists.
 */
using System;
using System.Runtime.InteropServices;
using System.IO.Pipes;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.Wpf;

namespace EvmeRa.WPF.Model
{
	public class Trimble3DWarehouseBrowserService : BrowserServiceBase
	{
		public Trimble3DWarehouseBrowserService(browserData inputData, string url) : base(inputData, url)
		{
			// The pipe name is the fixed prefix followed by the session ID, so it must match the
			// name the serving process creates for the same session.
			string pipeName = "EvmeRaWPF_";
			pipeName += inputData.sessionID;

			pipeStream = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
		}
		
		public override void OnAddressChanged(string newUrl)
		{
			// Only stores the address. It is copied into the result on the next completed
			// download.
			_recentUrl = newUrl;
		}
		
		public override async Task OnDownloadCompletedAsync(DownloadCompletedEventArgs e, bool multipleDownload)
		{
			alWarehouseResult result = new alWarehouseResult();
			result._downloadedFilePath = e.FullPath;
			result._source = e.HtmlSource;
			result._url = e.Url;
			result._multipleDownload = multipleDownload;
			result._recentUrl = _recentUrl;

			// The file is created and closed before anything goes down the pipe, so it is complete
			// when the peer is signalled.
			using(System.IO.FileStream serializationStream = System.IO.File.Create(_resultFilePath))
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(alWarehouseResult));
				serializer.Serialize(serializationStream, result);
			}

			try
			{
				if (!pipeStream.IsConnected)
				{
					// Connect with no timeout waits until a server end is available.
					pipeStream.Connect();
				}

				System.IO.StreamWriter sw = new System.IO.StreamWriter(pipeStream);

				if (multipleDownload)
				{
					await sw.WriteAsync("multiple");
					await sw.FlushAsync();
					System.IO.StreamReader sr = new System.IO.StreamReader(pipeStream);
					// Waits for one line from the peer before the method returns. The content is
					// ignored.
					await sr.ReadLineAsync();
				}
				else
				{
					await sw.WriteAsync("single");
					await sw.FlushAsync();
					CloseApp();
				}
			}
			catch (Exception)
			{
				// Any failure while connecting or writing also ends the application.
				CloseApp();
			}
		}
		
		public override async void OnClosing()
		{
			// IsWindow checks whether the stored handle still names an existing window. If not, no
			// message is sent.
			if (IsWindow(new IntPtr(_inputData.hwnd)))
			{
				try
				{
					if (!pipeStream.IsConnected)
					{					
						pipeStream.Connect();					
					}
				
					System.IO.StreamWriter sw = new System.IO.StreamWriter(pipeStream);
				
					await sw.WriteAsync("nocommand");
					await sw.FlushAsync();
				}
				catch (Exception) { }						
			}
		}

		[DllImport("user32.dll", SetLastError=true)]
		static extern bool IsWindow(IntPtr hWnd);

		private string _recentUrl;
		private NamedPipeClientStream pipeStream;
	}
}
