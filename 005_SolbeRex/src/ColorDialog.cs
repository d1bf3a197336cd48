/*
 * Code-behind for the colour-picker window: it swaps the page shown in its frame when told to,
 * warns when an RGB spinner rejects input, and closes with a true result on OK.
 */
using SolbeRex.Dialogs.Common.View;
using SolbeRex.EventArguments;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SolbeRex
{
    /// <summary>
    /// Interaction logic for ColorDialog.xaml
    /// </summary>
    public partial class ColorDialog : RestorableChromelessWindow
    {
        public ColorDialog() : this(null, IntPtr.Zero)
        {
        }

        /// <summary>
        /// Keeps its bounds under HKCU\&lt;registryKeyPrefix&gt;\Dialogs and opens on the caller's screen.
        /// </summary>
        public ColorDialog(string registryKeyPrefix, IntPtr callerHwnd) : base(registryKeyPrefix, "ColorDialog", callerHwnd)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Its event-handler shape lets it be subscribed to a page-refresh event; it replaces
        /// whatever page the frame held.
        /// </summary>
        internal void ChangeFrameContent(object sender, ColorDialogRefreshPageEventArgs e)
        {
            PageFrame.Content = e.PageToShow;
        }

        private void Spinner_InputValidationError(object sender, Xceed.Wpf.Toolkit.Core.Input.InputValidationErrorEventArgs e)
        {
            MessageBox.Show("Value must be between 0 and 255!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true; WPF throws if the window was not shown as a dialog.
            DialogResult = true;
        }
    }
}
