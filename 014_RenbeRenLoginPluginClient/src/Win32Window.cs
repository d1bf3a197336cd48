using System;

namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>Callback of user32 EnumWindows: return false to stop the enumeration.</summary>
    public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    /// <summary>A window handle as a WinForms dialog owner.</summary>
    public sealed class Win32Window : System.Windows.Forms.IWin32Window
    {
        public Win32Window(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
