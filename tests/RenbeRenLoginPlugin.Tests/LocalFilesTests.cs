/*
 * Exercises the plugin's local-file services against real disk state: a settings store keyed by a
 * user id, a scanner that reads that user's saved folder, a watcher on that folder, and the
 * logging service. Each test instance gets a fresh user id and a fresh temporary folder. The
 * constructor creates them, and Dispose deletes the user's settings and the folder. The scan test
 * depends on the settings store, because the folder to scan is the Location saved for that user.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Services;
using Xunit;

// The services share the log file and the session file: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenbeRenLoginPlugin.Tests
{
    /// <summary>Per-user settings, the folder scan and the folder watcher, and the log file.</summary>
    public class LocalFilesTests : IDisposable
    {
        private readonly LoggingService _log = new LoggingService();
        /// <summary>
        /// A random id per test instance keeps each test's settings file apart from other tests and
        /// from real users' settings.
        /// </summary>
        private readonly string _userId = "test-" + Guid.NewGuid().ToString("N");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "renberen-files-" + Guid.NewGuid().ToString("N"));
        private readonly SettingsStorageService _settings;

        public LocalFilesTests()
        {
            _settings = new SettingsStorageService(_log, _userId);
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Dispose is synchronous, so the deletion is waited on; the recursive delete then
            // removes whatever the tests wrote into the folder.
            _settings.DeleteSettingsAsync().Wait();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task Settings_AreSavedAndLoadedPerUser()
        {
            // A user with no saved file starts from defaults, where Type is "local" and progress
            // notification is on, as the other user below shows.
            var saved = await _settings.LoadSettingsAsync();
            Assert.Equal("local", saved.Type);
            saved.Location = _folder;
            saved.Notification.Progress = false;
            await _settings.SaveSettingsAsync(saved);

            // A second store for the same id shows that the values come back from disk, not from
            // the first instance's memory.
            var loaded = await new SettingsStorageService(_log, _userId).LoadSettingsAsync();
            Assert.Equal(_folder, loaded.Location);
            Assert.False(loaded.Notification.Progress);
            Assert.False((await _settings.GetSettingProgressValueAsync()).Progress);
            // The settings file uses lowercase JSON keys, as the literal "location" key shows.
            Assert.Contains("\"location\"", File.ReadAllText(LocalStoragePaths.GetSettingsFilePath(_userId)));

            // A different user id must not see this user's folder or progress setting.
            var other = await new SettingsStorageService(_log, _userId + "-other").LoadSettingsAsync();
            Assert.NotEqual(_folder, other.Location);
            Assert.True(other.Notification.Progress);
        }

        [Fact]
        public async Task Scan_ListsTheTopLevelFilesOfTheChosenFolderWithTheirMd5()
        {
            // Only Location is set; the scanner takes the folder to scan from these saved
            // settings.
            await _settings.SaveSettingsAsync(new UserSettings { Location = _folder });
            File.WriteAllText(Path.Combine(_folder, "a.dwg"), "abc");
            Directory.CreateDirectory(Path.Combine(_folder, "sub"));
            // A file in a subfolder must not appear in the top-level scan.
            File.WriteAllText(Path.Combine(_folder, "sub", "b.dwg"), "");
            var scanner = new LocalFileScanService(_log, _settings);

            Assert.Equal(_folder, await scanner.GetEffectiveSavePathAsync());
            var result = await scanner.ScanLocalFilesAsync();
            Assert.True(result.Success);
            var file = Assert.Single(result.Files);
            Assert.Equal("a.dwg", file.FileName);
            // The size is the three bytes of "abc", and the hash is the expected lowercase hex MD5
            // of that content.
            Assert.Equal(3, file.FileSize);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", file.FileMd5);

            // A relative subfolder name scans that folder instead; its only file is empty, so its
            // hash is that of empty content.
            var sub = await scanner.ScanLocalFilesAsync("sub");
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Assert.Single(sub.Files).FileMd5);

            // A relative path that climbs above the chosen folder is expected to fall back to the
            // folder itself rather than scan outside it.
            var escaped = await scanner.ScanLocalFilesAsync("../..");
            Assert.Equal(_folder, escaped.LocalPath);
            Assert.Equal("a.dwg", Assert.Single(escaped.Files).FileName);
        }

        [Fact]
        public void Watcher_SeesANewFile()
        {
            using (var watcher = new LocalFileWatcherService(_log))
            using (var rescan = new ManualResetEventSlim())
            {
                FileChangedEventArgs change = null;
                watcher.FileChanged += (s, e) => change = e;
                // The rescan event is the one the test waits for; the FileChanged handler only
                // records the last change.
                watcher.FilesNeedRescan += (s, e) => rescan.Set();
                watcher.StartWatching(_folder);
                Assert.True(watcher.IsWatching);

                File.WriteAllText(Path.Combine(_folder, "new.dwg"), "x");
                // File system notifications arrive asynchronously, so the test waits up to 15
                // seconds; the assertion after it assumes FileChanged was raised before
                // FilesNeedRescan.
                Assert.True(rescan.Wait(TimeSpan.FromSeconds(15)));
                Assert.Equal("new.dwg", change.FileName);
            }
        }

        [Fact]
        public void Logging_WritesTheDailyLogFile()
        {
            string marker = "marker-" + Guid.NewGuid().ToString("N");
            _log.LogError(marker, new InvalidOperationException("boom"));
            // The file name carries today's local date, matching the daily naming the service is
            // expected to use.
            string file = Path.Combine(LoggingConfig.LogDirectory, $"RenbeRen_LoginPlugin_{DateTime.Now:yyyy-MM-dd}.log");
            // Taking the last line with the random marker keeps lines from earlier runs in the
            // same daily file from interfering.
            string line = File.ReadAllLines(file).Last(l => l.Contains(marker));
            Assert.Contains("[ERROR]", line);
            Assert.Contains("boom", line);
        }
    }
}
