/*
 * The main browser window: hosts the browser for a BrowserViewModel, hands the browser's load, address and
 * closing events to it, and closes or activates itself when the view model asks. The window's title, size and
 * owner come from the input data.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using EvmeRa.WPF.Model;
using EvmeRa.WPF.ViewModel;

namespace EvmeRa.WPF.View
{
    public partial class BrowserWindow : Window
    {
        private readonly BrowserViewModel _viewModel;

        public BrowserWindow(browserData data)
        {
            InitializeComponent();
            _viewModel = new BrowserViewModel(data);

            Title = data.title ?? "";
            if (data.windowWidth > 0)
                Width = data.windowWidth;
            if (data.windowHeight > 0)
                Height = data.windowHeight;
            ShowInTaskbar = data.showApplicationFrame;
            if (data.hwnd != 0)
            {
                // Owned by the host's window, as a dialog of it.
                new WindowInteropHelper(this).Owner = new IntPtr(data.hwnd);
                SourceInitialized += (s, e) => this.HideMinimizeAndMaximizeButtons(new IntPtr(data.hwnd));
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                ShowInTaskbar = true;
            }

            Browser.DownloadHandler = _viewModel.CustomDownloadHandler;
            Browser.RequestHandler = new ALRequestHandler(_viewModel);
            Browser.LoadError += _viewModel.OnLoadError;
            Browser.LoadingStateChanged += _viewModel.OnLoadingStateChanged;
            Browser.AddressChanged += (s, e) => _viewModel.OnAddressChanged(s, (string)e.NewValue);
            _viewModel.SetBrowserControl(Browser);
            _viewModel.CloseApplication += (s, e) => Dispatcher.Invoke(Close);
            _viewModel.ActivateWindowRequested += (s, e) => Dispatcher.Invoke(() => Activate());
            Closing += (s, e) => _viewModel.OnBrowserClosing();

            // Set last: the binding hands the start address to the browser, which is now wired.
            DataContext = _viewModel;
        }

        private void Back_Click(object sender, RoutedEventArgs e) => Browser.Back();

        private void Home_Click(object sender, RoutedEventArgs e) => Browser.Load(_viewModel.BrowserService.GetDefaultAddress());
    }
}
