/*
 * Helpers for moving text across the native boundary: kernel32 imports for module and export
 * lookup, an ANSI encoder for outgoing strings and a reader for incoming string pointers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SolbeRex
{
    public static class JaldaRaAdxConnection
    {
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetModuleHandle(string lpModuleName);

        public static void Initialize()
        {
            if (GetModuleHandle(null) == IntPtr.Zero) { }
        }

        public static byte[] ToJaldaRa(string s)
        {
            return System.Text.Encoding.Default.GetBytes(s);
        }

        /// <summary>
        /// The pointer must come from the COM task allocator, because it is freed here right after
        /// the ANSI string is read; the caller must not use it afterwards.
        /// </summary>
        public static string FromJaldaRa(IntPtr p)
        {
            var s = Marshal.PtrToStringAnsi(p);
            Marshal.FreeCoTaskMem(p);
            return s;
        }
    }
}
