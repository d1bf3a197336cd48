/*
 * Runs the built programs from temporary Install folders under mono and judges them by their
 * standard output, log files, written files and the processes still running. UpdaterClass's
 * argument handlers and Log are called directly. Each Install is disposed at the end of its test,
 * which kills processes started from its folder and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ALS.IO;
using ALS.Updater;
using Microsoft.Win32;
using WebStandIn;
using Xunit;

namespace StarterApp.Tests
{
    public class StarterAppTests
    {
        /// <summary>
        /// Checks up to 300 times, 100 ms apart, for about 30 seconds. It returns on timeout
        /// without failing, so the asserts after it report the failure.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public async Task StarterAppStartsTheHostFromTheInstallationFolderWithItsArguments()
        {
            using (var install = new Install("StarterApp.exe", "JaldaRaHost.exe", "ALIpcClient2026.dll", "ConfigEmbed.dll", "Newtonsoft.Json.dll"))
            {
                var starter = install.Start("StarterApp.exe", "drawing one.pro", "-x");
                // Output is read on its own task until the host's announcement line, or null at
                // the end of the stream, so the 60-second limit below can apply to the read.
                var started = Task.Run(() =>
                {
                    string line;
                    while ((line = starter.StandardOutput.ReadLine()) != null)
                        if (line.StartsWith("JaldaRaHost stand-in started"))
                            return line;
                    return null;
                });
                Assert.True(await Task.WhenAny(started, Task.Delay(60000)) == started, "the host did not start");
                // Install.Start quotes each argument, so "drawing one.pro" stays one argument.
                Assert.Equal("JaldaRaHost stand-in started with arguments: drawing one.pro -x", await started);
                Assert.True(starter.WaitForExit(30000));
                // A successful start writes no log file.
                Assert.False(File.Exists(install.LogFile("StarterApp")));
                Thread.Sleep(2000);
                // After two seconds the host still runs from the folder, though the starter has
                // exited.
                Assert.NotEmpty(install.Started("JaldaRaHost.exe"));
            }
        }

        [Fact]
        public void WithoutTheHostStartJaldaraThrowsAndTheStarterRunsTheBinFile()
        {
            using (var install = new Install("StarterApp.exe"))
            {
                string bin = Path.Combine(install.Folder, "renberen64.bin");
                // A shell script that writes each argument it gets on its own line to args.txt in
                // its own folder.
                File.WriteAllText(bin, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$(dirname \"$0\")/args.txt\"\n");
                System.Diagnostics.Process.Start("chmod", "+x \"" + bin + "\"").WaitForExit();
                string argsFile = Path.Combine(install.Folder, "args.txt");

                var starter = install.Start("StarterApp.exe", "drawing one.pro", "-x");
                Assert.True(starter.WaitForExit(60000));
                // Waiting for the trailing newline means printf has finished writing the file.
                WaitFor(() => File.Exists(argsFile) && File.ReadAllText(argsFile).EndsWith("\n"));

                Assert.Equal(new[] { "drawing one.pro", "-x" }, File.ReadAllLines(argsFile));
                // The warning names the folder that was searched.
                Assert.Contains("WARNING (Normal): JaldaRa executable (JaldaRa*.exe) not found under " + install.Folder,
                    File.ReadAllText(install.LogFile("StarterApp")));
            }
        }

        [Fact]
        public void RestartArgumentIsHandledOnlyWhenPresent()
        {
            // Only an argument equal to -alrestart counts; another flag, or no arguments, gives
            // false.
            Assert.True(UpdaterClass.HandleALRestart(new[] { "file.pro", "-alrestart" }));
            Assert.False(UpdaterClass.HandleALRestart(new[] { "file.pro", "-ProfUISReset" }));
            Assert.False(UpdaterClass.HandleALRestart(new string[0]));
        }

        [Fact]
        public void ProfUISResetRemovesTheSavedLayoutOnlyWhenAsked()
        {
            const string key = @"Software\JaldaRa\Prof-UIS";
            using (var bars = Registry.CurrentUser.CreateSubKey(key + @"\Bars"))
                bars.SetValue("Visible", 1);

            // Another flag leaves the saved layout in place.
            Assert.False(UpdaterClass.HandleProfUISReset(new[] { "-ALRestart" }));
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(key + @"\Bars"));

            Assert.True(UpdaterClass.HandleProfUISReset(new[] { "-ProfUISReset" }));
            // The whole Prof-UIS key goes, along with its Bars subkey.
            Assert.Null(Registry.CurrentUser.OpenSubKey(key));
            // Asking again returns true even though the key is already gone.
            Assert.True(UpdaterClass.HandleProfUISReset(new[] { "-ProfUISReset" }));
        }

        [Fact]
        public void CrashReportUploadDeliversTheReportAndLogsAMissingOne()
        {
            using (var server = WebServer.StartOnFreePort())
            using (var install = new Install("CrashReportUpload.exe"))
            {
                // The config file beside the program points CrashReportServer at the local
                // WebServer.
                File.WriteAllText(Path.Combine(install.Folder, "CrashReportUpload.exe.config"),
                    "<configuration><appSettings><add key=\"CrashReportServer\" value=\"" + server.Prefix + "crashreport\" /></appSettings></configuration>");
                string report = Path.Combine(install.Folder, "crash 1.txt");
                File.WriteAllText(report, "access violation at 0x0042");
                string missing = Path.Combine(install.Folder, "none.dmp");

                var upload = install.Start("CrashReportUpload.exe", report, missing);
                Assert.True(upload.WaitForExit(60000));
                // The exit code is 0 even though one of the two files does not exist.
                Assert.Equal(0, upload.ExitCode);

                using (var client = new System.Net.WebClient())
                    Assert.Equal("access violation at 0x0042", client.DownloadString(server.Prefix + "crashreport/crash%201.txt"));
                string log = File.ReadAllText(install.LogFile("CrashReportUpload"));
                Assert.Contains("Crash report uploaded: " + report, log);
                Assert.Contains("ERROR: Crash report upload failed: " + missing, log);
            }
        }

        [Fact]
        public void LogWritesWarningsAndErrorsToTheFileSet()
        {
            // The folder is new and is not created here, so the log call must create it.
            string file = Path.Combine(Path.GetTempPath(), "als-log-" + Guid.NewGuid().ToString("N"), "net2.log");
            Log.SetLogFile(file);
            Log.Warning("disk almost full", Log.Level.Normal, false);
            Log.Error("upload failed", true);

            string[] lines = File.ReadAllLines(file);
            Assert.Contains("WARNING (Normal): disk almost full", lines);
            // The warning line must equal its text exactly, with no timestamp, while the error
            // line starts with a date and time.
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d ERROR: upload failed$", lines.Single(l => l.Contains("upload failed")));
            Directory.Delete(Path.GetDirectoryName(file), true);
        }
    }
}
