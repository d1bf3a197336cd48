/*
 * Removes the minimize and maximize buttons from a WPF window by reading its native style and
 * writing it back with those two bits cleared. The window's handle must already exist, because
 * WindowInteropHelper returns a zero handle before the window's source is created.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace EvmeRa.WPF.View
{
    internal static class WindowSettings
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 65536;
        private const int WS_MINIMIZEBOX = 131072;
        private const int WS_CAPTION = 12582912;
        private const int WS_THICKFRAME = 262144;
        private const int WS_BORDER = 8388608;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        [DllImport("user32.dll", EntryPoint = "SetParent", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        internal static void HideMinimizeAndMaximizeButtons(this Window window, IntPtr parentWindow)
        {
            IntPtr window1 = new WindowInteropHelper(window).Handle;
            int windowLong = WindowSettings.GetWindowLong(window1, -16);
            // The masks are the complements of WS_MAXIMIZEBOX and WS_MINIMIZEBOX, so only those
            // two bits change; a style with both set loses exactly 65536 and 131072.
            WindowSettings.SetWindowLong(window1, -16, windowLong & -65537 & -131073);
        }
    }
}
