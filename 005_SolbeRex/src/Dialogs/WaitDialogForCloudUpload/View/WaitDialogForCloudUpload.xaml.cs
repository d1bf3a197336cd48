/*
 * Code-behind for the upload wait window. Loading starts the view model's upload once. Closing
 * cancels the upload token. The static uploadDialogOpened flag is true only while the window is
 * open. CloseWindow matches the EventHandler signature, so it can be attached to the view model's
 * static CloseWindow event.
 */
using SolbeRex.Dialogs.WaitDialogForCloudUpload.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SolbeRex.Dialogs.WaitDialogForCloudUpload.View
{
    /// <summary>
    /// Interaction logic for WaitDialogForCloudUpload.xaml
    /// </summary>
    public partial class WaitDialogForCloudUpload : Window
    {
        /// <summary>
        /// Static, so it reflects whether any upload dialog in the process is currently open.
        /// </summary>
        public static bool uploadDialogOpened = false;

        public WaitDialogForCloudUpload()
        {
            InitializeComponent();
            Loaded += LoadedEventHandler;
            Closed += ClosedEventHandler;
        }

        private void ClosedEventHandler(object sender, EventArgs e)
        {
            var viewModel = (WaitDialogViewModelForUpload)DataContext;
            // Closing the window by any means cancels a transfer still in progress.
            viewModel.CancelToken();
            uploadDialogOpened = false;
        }

        private void LoadedEventHandler(object sender, RoutedEventArgs e)
        {
            uploadDialogOpened = true;
            Loaded -= LoadedEventHandler;
            var viewModel = (WaitDialogViewModelForUpload)DataContext;
            viewModel.UploadOnLoad();
        }

        public void CloseWindow(object sender, EventArgs e)
        {
            uploadDialogOpened = false;
            Close();
        }
    }
}
