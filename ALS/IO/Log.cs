// The product's log, used by the starter (007), the crash-report upload (008) and the .NET helpers (011):
// one text file per program, chosen by SetLogFile (a name or a full path), one line per entry.
using System;
using System.IO;
using System.Reflection;

namespace ALS.IO
{
    public static class Log
    {
        public enum Level
        {
            Normal
        }

        private static readonly object _lock = new object();
        private static string _logFile;

        // The folder of the log files that are given by name.
        private static string LogFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ALS", "Log");

        /// <summary>A name (e.g. "CrashReportUpload") gives NAME.log in the log folder; a path is taken as it is.</summary>
        public static void SetLogFile(string file)
        {
            _logFile = Path.IsPathRooted(file) ? file : Path.Combine(LogFolder, file + ".log");
        }

        public static void Warning(string message, Level level, bool timeStamp)
        {
            Write("WARNING (" + level + "): " + message, timeStamp);
        }

        public static void Error(string message, bool timeStamp)
        {
            Write("ERROR: " + message, timeStamp);
        }

        internal static void Info(string message)
        {
            Write(message, true);
        }

        private static void Write(string line, bool timeStamp)
        {
            if (_logFile == null)
                SetLogFile((Assembly.GetEntryAssembly()?.GetName().Name) ?? "ALS");
            if (timeStamp)
                line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line;
            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_logFile));
                File.AppendAllText(_logFile, line + Environment.NewLine);
            }
        }
    }
}
