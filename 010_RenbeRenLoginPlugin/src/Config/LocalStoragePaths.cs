using System;
using System.IO;

namespace RenbeRen.LoginPlugin.Config
{
    /// <summary>
    /// Where the plug-in keeps its files: under the local application data folder, with the older roaming folder
    /// still read once for migration.
    /// </summary>
    public static class LocalStoragePaths
    {
        public static string RootDirectory => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RenbeRen", "RenbeRen.LoginPlugin");

        public static string LegacyRoamingRootDirectory => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RenbeRen", "RenbeRen.LoginPlugin");

        public static string SessionFilePath => Path.Combine(RootDirectory, "session.dat");

        public static string CountryStateFilePath => Path.Combine(RootDirectory, "client_state.json");

        public static string LegacyClientStateFilePath => Path.Combine(LegacyRoamingRootDirectory, "client_state.json");

        public static string GetSettingsFilePath(string userId)
            => Path.Combine(RootDirectory, "Settings", userId + "_settings.json");

        public static void EnsureParentDirectoryExists(string filePath)
        {
            string directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
        }

        /// <summary>Moves a file from its old place to the new one, unless the new one exists already.</summary>
        public static void MigrateFileIfNeeded(string oldPath, string newPath)
        {
            try
            {
                if (File.Exists(oldPath) && !File.Exists(newPath))
                {
                    EnsureParentDirectoryExists(newPath);
                    File.Move(oldPath, newPath);
                }
            }
            catch (Exception)
            {
                // The old file stays where it is; the new place starts empty.
            }
        }
    }
}
