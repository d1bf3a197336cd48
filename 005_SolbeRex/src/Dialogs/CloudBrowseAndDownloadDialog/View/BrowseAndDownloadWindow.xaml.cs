/*
 * Code-behind for the cloud browse-and-download window: it asks its BrowseAndDownloadViewModel to
 * list files on the first load and tells it when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.ViewModel;

namespace SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.View
{
    /// <summary>
    /// Interaction logic for BrowseAndDownloadWindow.xaml
    /// </summary>
    public partial class BrowseAndDownloadWindow : Window
    {
        public BrowseAndDownloadWindow()
        {
            InitializeComponent();
            Loaded += LoadedEventHandler;
            Closed += ClosedEventHandler;
        }

        private void ClosedEventHandler(object sender, EventArgs e)
        {
            // Requires DataContext to be a BrowseAndDownloadViewModel; the cast throws otherwise.
            var view = (BrowseAndDownloadViewModel)this.DataContext;
            view.WindowIsClosed();
        }

        private void LoadedEventHandler(object sender, RoutedEventArgs e)
        {
            //to prevent calling ListFilesOnLoad more than once...
            this.Loaded -= LoadedEventHandler;

            var view = (BrowseAndDownloadViewModel)this.DataContext;
            view.ListFilesOnLoad();
        }

        /// <summary>
        /// Ignores its arguments and only closes the window; closing raises Closed, which in turn
        /// calls WindowIsClosed on the view model.
        /// </summary>
        internal void CloseDialogAndOpenProFile(object sender, EventArgs e)
        {
            Close();
        }
    }
}
