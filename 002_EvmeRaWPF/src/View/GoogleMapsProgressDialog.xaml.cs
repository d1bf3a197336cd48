/*
 * Hosts a map page in an embedded browser and shows progress while that page works. The
 * constructor builds a GoogleMapsViewModel, exposes its service's bridge object to page scripts,
 * and loads the map HTML. Once the main frame has loaded, the service is told to run its function.
 * That request comes back here through ExecuteFunctionGoogleMapsHandler as a script call. Progress
 * reaches the window through bound view model properties, and FinishedProcessingHandler closes the
 * window.
 */
using System;
using System.ComponentModel;
using EvmeRa.WPF.Model;
using EvmeRa.WPF.View;
using EvmeRa.WPF.ViewModel;
using CefSharp;

namespace EvmeRa.WPF.View
{
    public partial class GoogleMapsProgressDialog
    {
        private EvmeRa.WPF.ViewModel.GoogleMapsViewModel viewModel;

        public GoogleMapsProgressDialog(browserData bData)
        {
            this.InitializeComponent();
            // Type 10 brings the dialog into view, while type 12 collapses it, so the map still
            // loads and runs without the window showing.
            if (bData.type == 10)
            {
                this.BringIntoView();
            }
            else if (bData.type == 12)
            {
                this.Visibility = System.Windows.Visibility.Collapsed;
            }
            this.viewModel = new GoogleMapsViewModel(bData);
            this.DataContext = (object) this.viewModel;
            this.Closing += new CancelEventHandler(this.GoogleMapsProgressDialog_Closing);
            this.Browser.FrameLoadEnd += new EventHandler<FrameLoadEndEventArgs>(this.BrowserControl_FrameLoadEnd);
            // Legacy binding must be on before Register and before the page loads, so the page
            // script can reach the object under the name bridge.
            this.Browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            this.Browser.JavascriptObjectRepository.Register("bridge", (object) this.viewModel.Service.Bridge, false, (BindingOptions) null);
            this.Browser.LoadHtml(EvmeRa.WPF.Properties.Resources.dynamic_map, "http://localhost");
            this.viewModel.ExecuteFunctionGoogleMapsHandler += new System.EventHandler<GoogleMapsEventArgs>(this.ExecuteFunctionGoogleMaps);
            this.viewModel.FinishedProcessingHandler += new EventHandler(this.Finished);
        }

        private void GoogleMapsProgressDialog_Closing(object sender, CancelEventArgs e)
        {
            this.Dispatcher.Invoke((Action) (() =>
            {
                // Equal values count as finished, so nothing is cancelled; otherwise the service
                // is deselected and told to close. Both are zero until the page reports a maximum,
                // so closing that early also skips the cancel.
                if (this.viewModel.ProgressMax == this.viewModel.ProgressValue)
                    return;
                this.viewModel.Service.IsSelected = false;
                this.viewModel.Service.OnClosing();
            }));
        }

        private void BrowserControl_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (e.Frame.IsMain && this.Browser.CanExecuteJavascriptInMainFrame && this.viewModel.Service != null)
                this.viewModel.Service.ExecuteFunction();
        }

        private void ExecuteFunctionGoogleMaps(object o, GoogleMapsEventArgs args)
        {
            // ExecuteScriptAsync builds a call to the named function from the parameters and runs
            // it in the main frame without waiting for a result.
            this.Browser.ExecuteScriptAsync(args.FunctionName, (object[]) args.FunctionParams.ToArray());
        }

        private void Finished(object o, EventArgs args)
        {
            // Close must run on the window's thread, and the finished event may arrive from the
            // bridge's callback thread.
            this.Dispatcher.Invoke((Action) (() => this.Close()));
        }
    }
}
