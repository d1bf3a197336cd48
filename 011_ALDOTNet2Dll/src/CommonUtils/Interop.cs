// The host's module handle for the .NET helpers: FTPUploaderClass stores it before it builds a transfer window.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace CommonUtils
{
    public static class Interop
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetModuleHandleW")]
        private static extern IntPtr NativeGetModuleHandle(string moduleName);

        /// <summary>The handle of the named module, or of the program itself for null. Without kernel32 (Mono on
        /// Linux) it is the module's base address, which is what the handle is on Windows.</summary>
        public static IntPtr GetModuleHandle(string moduleName)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return NativeGetModuleHandle(moduleName);
            Process process = Process.GetCurrentProcess();
            if (moduleName == null)
                return process.MainModule.BaseAddress;
            foreach (ProcessModule module in process.Modules)
                if (string.Equals(module.ModuleName, moduleName, StringComparison.OrdinalIgnoreCase))
                    return module.BaseAddress;
            return IntPtr.Zero;
        }
    }

    public static class JaldaraXP
    {
        /// <summary>The module handle of the host, set before a transfer window is built.</summary>
        public static IntPtr JaldaRaModule;
    }
}
