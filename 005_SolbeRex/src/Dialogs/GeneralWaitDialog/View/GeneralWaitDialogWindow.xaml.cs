/*
 * Code-behind for the general wait window, which can also hand out its Win32 handle.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace SolbeRex.Dialogs.GeneralWaitDialog.View
{
    /// <summary>
    /// Interaction logic for GeneralWaitDialogWindow.xaml
    /// </summary>
    public partial class GeneralWaitDialogWindow : Window
    {
        public GeneralWaitDialogWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// EnsureHandle creates the native window if needed, so a valid handle is returned even
        /// before the window is shown.
        /// </summary>
        public IntPtr GetWindowHwnd()
        {
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
            windowInteropHelper.EnsureHandle();
            return windowInteropHelper.Handle;
        }
    }
}
