/*
 * Wraps user32 functions behind a platform check. Off Windows each wrapper returns zero, false or
 * nothing without calling into user32, so callers need no platform check of their own.
 */
using System;
using System.Runtime.InteropServices;

namespace ALIpcClient_2026
{
    /// <summary>The user32 calls for embedding the host's window and pumping messages; they do nothing off Windows.</summary>
    internal static class WinApiFile
    {
        public const int GWL_STYLE = -16;
        public const long WS_VISIBLE = 0x10000000L;
        private const uint PM_REMOVE = 1;

        private static bool OnWindows { get { return Environment.OSVersion.Platform == PlatformID.Win32NT; } }

        /// <summary>
        /// Mirrors the native MSG layout field by field in sequence, so the order and types must
        /// not change or PeekMessage would fill the wrong fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public int x;
            public int y;
        }

        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr NativeSetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int NativeSetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        private static extern bool NativeMoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
        [DllImport("user32.dll")]
        private static extern bool PeekMessage(out MSG msg, IntPtr hWnd, uint filterMin, uint filterMax, uint remove);
        [DllImport("user32.dll")]
        private static extern bool TranslateMessage(ref MSG msg);
        [DllImport("user32.dll")]
        private static extern IntPtr DispatchMessage(ref MSG msg);

        public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
        {
            return OnWindows ? NativeSetParent(hWndChild, hWndNewParent) : IntPtr.Zero;
        }

        public static int SetWindowLong(IntPtr hWnd, int nIndex, long dwNewLong)
        {
            // The long is cut to 32 bits unchecked, keeping the bit pattern. WS_VISIBLE
            // (0x10000000) passes through unchanged, and 0x80000000 becomes int.MinValue instead
            // of throwing.
            return OnWindows ? NativeSetWindowLong(hWnd, nIndex, unchecked((int)dwNewLong)) : 0;
        }

        public static bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint)
        {
            // The && skips the native call entirely off Windows.
            return OnWindows && NativeMoveWindow(hWnd, x, y, width, height, repaint);
        }

        /// <summary>Dispatches the calling thread's pending window messages.</summary>
        public static void TranslateMessages()
        {
            if (!OnWindows) return;
            MSG msg;
            // PM_REMOVE takes each message off the queue, so the loop ends once the queue is
            // empty; without it the same message would be peeked forever.
            while (PeekMessage(out msg, IntPtr.Zero, 0, 0, PM_REMOVE))
            {
                TranslateMessage(ref msg);
                DispatchMessage(ref msg);
            }
        }
    }
}
