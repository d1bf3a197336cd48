/*
 * Wraps a native window handle, given as an IntPtr or an unsigned 32-bit value, as an
 * IWin32Window.
 */
using System;
using System.Windows.Forms;

namespace EvmeRa.WPF.Model
{
    public class HWNDWrapper : IWin32Window
    {
        public HWNDWrapper(IntPtr hwnd)
        {
            Handle = hwnd;
        }

        public HWNDWrapper(uint hwnd)
        {
            Handle = new IntPtr(hwnd);
        }

        public IntPtr Handle { get; private set; }
    }
}
