/*
 * Code-behind for the collision panel window. It exposes the native handle and keeps the view
 * model's column width in step with the list view's size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using SolbeRex.Dialogs.CollisionPanel.ViewModel;
using SizeChangedEventArgs=System.Windows.SizeChangedEventArgs;

namespace SolbeRex.Dialogs.CollisionPanel.View
{
    public partial class CollisionPanelWindow : Window
    {
        public CollisionPanelWindow() {
            InitializeComponent();
        }

        public System.IntPtr GetWindowHwnd()
        {
            var windowInteropHelper = new WindowInteropHelper(this);
            // EnsureHandle creates the native window if needed, so the handle is valid even before
            // the window is shown.
            windowInteropHelper.EnsureHandle();
            
            return windowInteropHelper.Handle;
        }

        private void ListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // get the grid width of the listview.
            if (!(sender is ListView theGridView)) { return; }
            if (!(theGridView.DataContext is CollisionPanelViewModel vm)) { return; }
            const double verticalScrollBarWidth = 40;
            const double leftRightMarginAndPadding = 40;
            const double numberOfColumns = 4;
            // The width left after margins and the scroll bar is split over four columns; for
            // example, a list 820 wide gives (820 - 40 - 40) / 4 = 185.
            vm.ColumnSize = (theGridView.ActualWidth - leftRightMarginAndPadding - verticalScrollBarWidth) / numberOfColumns;
        }
    }
}
