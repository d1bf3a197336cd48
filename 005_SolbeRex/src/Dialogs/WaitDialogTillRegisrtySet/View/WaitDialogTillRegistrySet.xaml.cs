/*
 * Code-behind for a window that waits until a registry value is set. It starts the view model's
 * polling once the window has loaded and tells the view model when the window closes. CloseDialog
 * has the EventHandler signature, so it can be attached to an event such as WindowCanBeClosed to
 * close the window.
 */
using SolbeRex.Dialogs.WaitDialogTillRegisrtySet.ViewModel;
using System;
using System.Windows;

namespace SolbeRex.Dialogs.WaitDialogTillRegisrtySet.View
{
    public partial class WaitDialogTillRegistrySet : Window
    {
        public WaitDialogTillRegistrySet()
        {
            InitializeComponent();
            // The DataContext must already be a WaitDialogTillRegisrtySetViewModel when these
            // handlers run, because both cast it without a check.
            Loaded += LoadedEventHandler;
            Closed += ClosedEventHandler;
        }

        private void ClosedEventHandler(object sender, EventArgs e)
        {
            var viewModel = (WaitDialogTillRegisrtySetViewModel)DataContext;
            viewModel.DialogIsClosed();
        }

        private void LoadedEventHandler(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means polling is started only once, even if Loaded fires again.
            Loaded -= LoadedEventHandler;
            var viewModel = (WaitDialogTillRegisrtySetViewModel)DataContext;
            viewModel.StartCheckingRegistryKey();
        }

        internal void CloseDialog(object sender, EventArgs e)
        {
            Close();
        }
    }
}
