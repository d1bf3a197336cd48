// Starts the CAD host (JaldaRa) from the installation folder, the folder of the starting program.
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace ALS.Updater
{
    public static class Updater
    {
        // The host's executable in the installation folder.
        private const string JaldaraExecutable = "JaldaRa*.exe";

        /// <summary>Starts the host with the arguments; throws when it is not installed or cannot be started.</summary>
        public static void StartJaldara(string args)
        {
            string installPath = Application.StartupPath;
            FileInfo[] files = new DirectoryInfo(installPath).GetFiles(JaldaraExecutable);
            if (files.Length == 0)
                throw new FileNotFoundException("JaldaRa executable (" + JaldaraExecutable + ") not found under " + installPath);

            var startInfo = new ProcessStartInfo(files[0].FullName, args) { UseShellExecute = false, WorkingDirectory = installPath };
            Process.Start(startInfo);
        }
    }
}
