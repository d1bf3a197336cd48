/*
 * Tests ClientStateStore, which remembers the chosen country together with the default it was
 * chosen under. The state lives in a temporary folder that the XDG variables name as data and
 * config home. The constructor saves the old variable values and checks that the state path now
 * falls under that folder. Dispose restores the values and deletes the folder.
 */
using System;
using System.IO;
using RenbeRen.LoginPlugin.Client;
using RenbeRen.LoginPlugin.Config;
using Xunit;

// The data folder is set for the whole process while a state test runs: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenbeRenLoginPluginClient.Tests
{
    /// <summary>The remembered country, in a private data folder (XDG_DATA_HOME and XDG_CONFIG_HOME point there).</summary>
    public class ClientStateStoreTests : IDisposable
    {
        private readonly string _home = Path.Combine(Path.GetTempPath(), "fastview-state-" + Guid.NewGuid().ToString("N"));
        private readonly string _dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly string _configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public ClientStateStoreTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_home, "data"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_home, "config"));
            // Guards that the path is derived from the variables at call time, so no test writes
            // into the real data folder.
            Assert.StartsWith(_home, LocalStoragePaths.CountryStateFilePath);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
            Directory.Delete(_home, true);
        }

        [Fact]
        public void Country_IsRememberedUntilTheDefaultChangesOrItIsCleared()
        {
            var store = new ClientStateStore();
            Assert.Null(store.LoadCountry("EU"));

            // The country is saved with the default "EU"; loading under a different default gives
            // no saved country.
            store.SaveCountry("KR", "EU");
            Assert.Equal("KR", new ClientStateStore().LoadCountry("EU"));
            Assert.Null(new ClientStateStore().LoadCountry("CN"));

            store.ClearCountry();
            Assert.False(File.Exists(LocalStoragePaths.CountryStateFilePath));
            Assert.Null(store.LoadCountry("EU"));
        }

        [Fact]
        public void OldState_IsMovedFromTheRoamingFolder_AndWithoutADefaultKeptOnlyForTheDefaultCountry()
        {
            // The legacy file holds no default, so the store keeps its country only when the
            // default asked for equals it.
            LocalStoragePaths.EnsureParentDirectoryExists(LocalStoragePaths.LegacyClientStateFilePath);
            File.WriteAllText(LocalStoragePaths.LegacyClientStateFilePath, "{\"Country\":\"EU\"}");

            var store = new ClientStateStore();
            // Just constructing the store moves the legacy file out of its old place.
            Assert.False(File.Exists(LocalStoragePaths.LegacyClientStateFilePath));
            Assert.Equal("EU", store.LoadCountry("EU"));
            Assert.Null(store.LoadCountry("US"));

            // An unreadable state file counts as no saved country.
            File.WriteAllText(LocalStoragePaths.CountryStateFilePath, "not json");
            Assert.Null(store.LoadCountry("EU"));
        }
    }
}
