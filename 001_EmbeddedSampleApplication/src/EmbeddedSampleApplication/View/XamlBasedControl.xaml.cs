/*
 * Routes two user actions to the XamlBasedViewModel held in DataContext. Pressing Enter in the
 * command box sends its text and clears it, and editing the grid's Color property calls the view
 * model's colour handler. Both handlers return early without that view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EmbeddedSampleApplication.ViewModel;

namespace EmbeddedSampleApplication.View
{
    public partial class XamlBasedControl : UserControl
    {
        public XamlBasedControl()
        {
            InitializeComponent();
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            var viewModel = DataContext as XamlBasedViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Other keys leave the text to build up; only Return sends it.
            if (e.Key != Key.Return)
            {
                return;
            }

            viewModel.SendEnteredCommandToJaldaRa(tb.Text);
            // Clearing after sending leaves the box empty for the next command.
            tb.Text = "";
        }

        private void PropertyGrid_PropertyValueChanged(object sender, Xceed.Wpf.Toolkit.PropertyGrid.PropertyValueChangedEventArgs e)
        {
            var viewModel = DataContext as XamlBasedViewModel;
            if (viewModel == null)
            {
                return;
            }

            var sp = e.Source as Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid;
            if (sp == null)
            {
                return;
            }

            // A non-string value makes the cast null, so that change is ignored, as is a change to
            // any property other than Color.
            var propName = sp.SelectedProperty as string;
            if (propName == null || propName != "Color")
            {
                return;
            }

            viewModel.OnColorChanged();
        }
    }
}
