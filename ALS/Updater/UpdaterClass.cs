// The starter's and the crash handler's jobs of the product's updater: the restart and UI-reset requests that
// the starter finds in its arguments, and the upload of a crash report to the crash-report server, whose address
// is the appSetting "CrashReportServer" of the program's config file.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using ALS.IO;
using Microsoft.Win32;

namespace ALS.Updater
{
    public static class UpdaterClass
    {
        private const string RestartArgument = "-ALRestart";
        private const string ProfUISResetArgument = "-ProfUISReset";

        // Where the host keeps its saved Prof-UIS layout (bars, menus), under HKEY_CURRENT_USER.
        private const string ProfUISRegistryKey = @"Software\JaldaRa\Prof-UIS";

        /// <summary>The current UI language.</summary>
        public static int _actLang;

        private static bool HasArgument(string[] args, string argument)
            => args.Any(a => string.Equals(a.Trim(), argument, StringComparison.OrdinalIgnoreCase));

        /// <summary>True when the arguments ask for a restart: the host is then started anew, without them.</summary>
        public static bool HandleALRestart(string[] args)
        {
            if (!HasArgument(args, RestartArgument))
                return false;
            Log.Info("Restart requested: the host is started without the previous arguments");
            return true;
        }

        /// <summary>True when the arguments ask for a reset of the saved Prof-UIS layout, which is then removed.</summary>
        public static bool HandleProfUISReset(string[] args)
        {
            if (!HasArgument(args, ProfUISResetArgument))
                return false;
            Registry.CurrentUser.DeleteSubKeyTree(ProfUISRegistryKey, false);
            Log.Info("Prof-UIS layout reset: " + ProfUISRegistryKey);
            return true;
        }

        /// <summary>Sends each report file named in the arguments to the crash-report server; a failure is logged.</summary>
        public static void HandleCrashReportUpload(string[] args)
        {
            string server = ConfigurationManager.AppSettings["CrashReportServer"];
            if (string.IsNullOrEmpty(server))
            {
                Log.Error("No crash report server set (appSetting CrashReportServer)", true);
                return;
            }
            foreach (string file in args)
            {
                try
                {
                    using (var client = new WebClient())
                        client.UploadData(server.TrimEnd('/') + "/" + Uri.EscapeDataString(Path.GetFileName(file)), "POST", File.ReadAllBytes(file));
                    Log.Info("Crash report uploaded: " + file + " to " + server);
                }
                catch (Exception ex)
                {
                    Log.Error("Crash report upload failed: " + file + ": " + ex.Message, true);
                }
            }
        }
    }
}
