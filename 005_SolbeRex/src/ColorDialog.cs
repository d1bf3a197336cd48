/*
 * Code-behind for the colour-picker window: it swaps the page shown in its frame when told to,
 * warns when an RGB spinner rejects input, and closes with a true result on OK.
 */
using SolbeRex.EventArguments;
using System.Windows;
using System.Windows.Controls;

namespace SolbeRex
{
    /// <summary>
    /// Interaction logic for ColorDialog.xaml
    /// </summary>
    public partial class ColorDialog : Window
    {
        public ColorDialog()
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
