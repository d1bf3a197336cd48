/*
 * Code-behind for the sign-in wait window: on its first load it starts sign-in through the
 * WaitDialogViewModel used as DataContext, and closing the window cancels that sign-in.
 */
using System;
using System.Windows;

namespace SolbeRex.Dialogs.WaitDialog.View
{
    /// <summary>
    /// Interaction logic for WaitDialogForCloudLogin.xaml
    /// </summary>
    public partial class WaitDialogForCloudLogin : Window
    {
        public WaitDialogForCloudLogin()
        {
            InitializeComponent();
            Loaded += LoadedEventHandler;
            Closed += ClosedEventHandler;
        }

        private void ClosedEventHandler(object sender, EventArgs e)
        {
            // DataContext must already be a WaitDialogViewModel, or this cast throws.
            var view = (ViewModel.WaitDialogViewModel)this.DataContext;
            view.CancelToken();
        }

        private void LoadedEventHandler(object sender, RoutedEventArgs e)
        {
            //to prevent calling the login many times
            this.Loaded -= LoadedEventHandler;

            var view = (ViewModel.WaitDialogViewModel)this.DataContext;
            view.LoginOnLoad();
        }

        /// <summary>
        /// Has the EventHandler signature so it can be attached to an event such as the view
        /// model's CloseWindow.
        /// </summary>
        public void CloseWindow(object sender, EventArgs e)
        {
            Close();
        }
    }
}
