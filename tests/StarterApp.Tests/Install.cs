// Test helper: an installation folder in the temp directory holding copies of the built programs, and runs of
// them under Mono with their own user folder (XDG_CONFIG_HOME), so that their log files land in it.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace StarterApp.Tests
{
    internal sealed class Install : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "als-test-" + Guid.NewGuid().ToString("N"));
        public string UserFolder => Path.Combine(Folder, "user");

        public Install(params string[] files)
        {
            Directory.CreateDirectory(Folder);
            foreach (string file in files.Append("ALS.dll"))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Folder, file));
        }

        public string LogFile(string name) => Path.Combine(UserFolder, "ALS", "Log", name + ".log");

        /// <summary>Starts "mono PROGRAM args" in the folder, with its output read by the caller.</summary>
        public Process Start(string program, params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, program) + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Folder,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = UserFolder;
            return Process.Start(info);
        }

        /// <summary>The processes that run a file of this folder (the hosts that the programs started).</summary>
        public int[] Started(string file = "")
            => Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)).Where(d =>
            {
                try { return File.ReadAllText(Path.Combine(d, "cmdline")).Contains(Path.Combine(Folder, file)); }
                catch (Exception) { return false; }
            }).Select(d => int.Parse(Path.GetFileName(d))).ToArray();

        private void KillStarted()
        {
            foreach (int id in Started())
            {
                try { Process.GetProcessById(id).Kill(); }
                catch (Exception) { }
            }
        }

        public void Dispose()
        {
            KillStarted();
            try { Directory.Delete(Folder, true); } catch (Exception) { }
        }
    }
}
