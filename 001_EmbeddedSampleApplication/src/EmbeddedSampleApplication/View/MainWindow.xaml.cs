/*
 * Exposes this empty window's native Win32 handle to callers.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace EmbeddedSampleApplication.View
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        public IntPtr GetWindowHwnd()
        {
            var helper = new WindowInteropHelper(this);
            // Creates the handle if the window has not been shown yet, so Handle is not zero.
            helper.EnsureHandle();
            return helper.Handle;
        }
    }
}
