// Stand-in for the CefSharp browser engine (not served): the WPF browser control. It renders nothing. A navigation
// (Address, Load, LoadHtml) asks the request handler, fetches the page as text (http(s) or file), and raises
// AddressChanged, FrameLoadEnd and LoadingStateChanged as CEF does, or LoadError. A response that is not a page
// (an attachment or a non-text type) goes to the download handler and is saved where the handler says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public partial class ChromiumWebBrowser : Control, IWebBrowser, IBrowser, IFrame
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAddressPropertyChanged));

        private readonly List<string> _history = new List<string>();
        private string _source = "";
        private string _pageUrl;
        private int _navigation;
        private bool _committing;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event DependencyPropertyChangedEventHandler AddressChanged;

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public bool CanExecuteJavascriptInMainFrame { get; private set; }
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();
        public IDownloadHandler DownloadHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }

        public void Load(string url) => SetCurrentValue(AddressProperty, url);

        public void LoadHtml(string html, string url) => Navigate(url, html);

        /// <summary>Goes back to the page before the current one, if there is one.</summary>
        public void Back()
        {
            if (_history.Count < 2)
                return;
            _history.RemoveAt(_history.Count - 1);
            string previous = _history[_history.Count - 1];
            _history.RemoveAt(_history.Count - 1);
            Load(previous);
        }

        public IBrowser GetBrowser() => this;

        IFrame IBrowser.MainFrame => this;

        void IBrowser.StopLoad() => _navigation++;

        string IFrame.Url => _pageUrl;

        bool IFrame.IsMain => true;

        Task<string> IFrame.GetSourceAsync() => Task.FromResult(_source);

        void IFrame.ExecuteJavaScriptAsync(string code)
        {
            // No script engine: report the call, and whether the page defines the called function.
            Match call = Regex.Match(code, @"^\s*([A-Za-z_$][\w$]*)\s*\(");
            bool defined = call.Success && Regex.IsMatch(_source, @"function\s+" + Regex.Escape(call.Groups[1].Value) + @"\s*\(");
            Console.WriteLine("ChromiumWebBrowser (stand-in) script" + (defined ? "" : " (not defined by the page)") + ": " + code);
        }

        private static void OnAddressPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = (ChromiumWebBrowser)d;
            if (!browser._committing && e.NewValue is string url && url.Length > 0)
                browser.Navigate(url, null);
        }

        /// <summary>Shows the address of the current page; only a committed navigation raises AddressChanged.</summary>
        private void SetAddress(string url, bool commit)
        {
            string old = _pageUrl;
            if (commit)
                _pageUrl = url;
            _committing = true;
            try
            {
                SetCurrentValue(AddressProperty, url);
            }
            finally
            {
                _committing = false;
            }
            if (commit && old != url)
                AddressChanged?.Invoke(this, new DependencyPropertyChangedEventArgs(AddressProperty, old, url));
        }

        private void RaiseLoadingState(bool isLoading)
            => LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(this, isLoading));

        private async void Navigate(string url, string html)
        {
            int navigation = ++_navigation;
            // Loads start after the caller's code has run, as CEF's do (a window may subscribe after loading).
            await Task.Yield();
            if (navigation != _navigation)
                return;
            var request = new Request { Url = url, TransitionType = TransitionType.Explicit };
            if (RequestHandler != null && RequestHandler.OnBeforeBrowse(this, this, this, request, false, false))
            {
                SetAddress(_pageUrl, false);
                LoadError?.Invoke(this, new LoadErrorEventArgs(this, this, CefErrorCode.Aborted, "Navigation cancelled", url));
                return;
            }
            CanExecuteJavascriptInMainFrame = false;
            RaiseLoadingState(true);
            Response response;
            try
            {
                response = html != null ? new Response { Text = html, IsPage = true } : await Task.Run(() => Fetch(url));
            }
            catch (Exception ex)
            {
                if (navigation != _navigation)
                    return;
                _source = "";
                SetAddress(url, true);
                // The failed load ends even if a handler has started another one (an error page).
                LoadError?.Invoke(this, new LoadErrorEventArgs(this, this, CefErrorCode.Failed, ex.Message, url));
                RaiseLoadingState(false);
                return;
            }
            if (navigation != _navigation)
                return;
            if (!response.IsPage)
            {
                SetAddress(_pageUrl, false);
                RaiseLoadingState(false);
                Download(url, response);
                return;
            }
            _source = response.Text;
            _history.Add(url);
            SetAddress(url, true);
            if (navigation != _navigation)
                return;
            CanExecuteJavascriptInMainFrame = true;
            // Unlike CefSharp, where the args carry the real HTTP status of the main frame, this
            // always reports 200.
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(this, this, 200));
            if (navigation == _navigation)
                RaiseLoadingState(false);
        }

        private void Download(string url, Response response)
        {
            var item = new DownloadItem { OriginalUrl = url, SuggestedFileName = response.FileName };
            if (DownloadHandler == null || !DownloadHandler.CanDownload(this, this, url, "GET"))
                return;
            var before = new BeforeDownloadCallback();
            DownloadHandler.OnBeforeDownload(this, this, item, before);
            if (before.DownloadPath == null)
                return;
            // The showDialog flag given to Continue is ignored here, whereas CEF shows a save
            // dialog when it is true.
            string path = before.DownloadPath.Length > 0 ? before.DownloadPath
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", item.SuggestedFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, response.Data);
            item.FullPath = Path.GetFullPath(path);
            item.IsComplete = true;
            // CEF calls OnDownloadUpdated repeatedly as the download progresses, but here it is
            // called once, after the whole file has been written.
            DownloadHandler.OnDownloadUpdated(this, this, item, new DownloadItemCallback());
        }

        private sealed class Response
        {
            public bool IsPage;
            public string Text = "";
            public byte[] Data;
            public string FileName;
        }

        private static Response Fetch(string url)
        {
            if (url == "about:blank")
                return new Response { IsPage = true };
            Uri uri = File.Exists(url) ? new Uri(Path.GetFullPath(url)) : new Uri(url, UriKind.Absolute);
            var response = new Response { FileName = Path.GetFileName(uri.LocalPath) };
            if (uri.IsFile)
            {
                response.Data = File.ReadAllBytes(uri.LocalPath);
                response.IsPage = Regex.IsMatch(Path.GetExtension(uri.LocalPath), @"^\.(html?|txt|xml|svg)$", RegexOptions.IgnoreCase);
            }
            else
            {
                using (var client = new WebClient())
                {
                    // WebClient throws on an error status, so a 404 or 500 ends in LoadError with
                    // Failed here, whereas in CEF the error page loads and FrameLoadEnd reports
                    // its status.
                    response.Data = client.DownloadData(uri);
                    string type = client.ResponseHeaders[HttpResponseHeader.ContentType] ?? "text/html";
                    string disposition = client.ResponseHeaders["Content-Disposition"] ?? "";
                    Match name = Regex.Match(disposition, "filename\\s*=\\s*\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
                    if (name.Success)
                        response.FileName = Path.GetFileName(name.Groups[1].Value.Trim());
                    // Chromium shows images and other types it can render (for example image/png)
                    // as a page, but here any type outside this pattern becomes a download.
                    response.IsPage = !disposition.StartsWith("attachment", StringComparison.OrdinalIgnoreCase)
                        && Regex.IsMatch(type, @"^\s*(text/|application/(xhtml\+xml|xml|json|javascript))", RegexOptions.IgnoreCase);
                }
            }
            if (string.IsNullOrEmpty(response.FileName))
                response.FileName = "download";
            if (response.IsPage)
                response.Text = Encoding.UTF8.GetString(response.Data);
            return response;
        }
    }
}
