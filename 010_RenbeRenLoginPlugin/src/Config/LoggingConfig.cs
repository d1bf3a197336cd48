using System.IO;

namespace RenbeRen.LoginPlugin.Config
{
    public static class LoggingConfig
    {
        public static string LogDirectory => Path.Combine(LocalStoragePaths.RootDirectory, "Logs");
    }
}
