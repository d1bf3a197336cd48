/*
 * Acts as a static logging entry point. Once SetLoggingService has been called, each Log method
 * forwards to that service. Before then, entries are appended to a dated file in
 * LoggingConfig.LogDirectory. _fileLock serializes those file writes within the process.
 */
using System;
using System.IO;
using RenbeRen.LoginPlugin.Config;

namespace RenbeRen.LoginPlugin.Services
{
    public static class LoggingHelper
    {
        private static ILoggingService? _loggingService;
        private static readonly object _fileLock = new();
        private static readonly string _logDirectory;
        private static readonly string _logFilePrefix;
        private static readonly string _logFileExtension;

        /// <summary>
        /// Runs once before first use. If creating the directory throws, the type fails to
        /// initialize and every later call on it throws TypeInitializationException.
        /// </summary>
        static LoggingHelper()
        {
            _logDirectory = LoggingConfig.LogDirectory;
            _logFilePrefix = "RenbeRen_LoginPlugin";
            _logFileExtension = ".log";

            if (!Directory.Exists(_logDirectory))
            {
                Directory.CreateDirectory(_logDirectory);
            }
        }

        public static void SetLoggingService(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public static void LogInfo(string message)
        {
            if (_loggingService != null)
            {
                _loggingService.LogInfo(message);
            }
            else
            {
                WriteToFile("INFO", message);
            }
        }

        public static void LogError(string message, Exception? exception = null)
        {
            if (_loggingService != null)
            {
                _loggingService.LogError(message, exception);
            }
            else
            {
                // Only the exception's Message reaches the file, not its stack trace.
                WriteToFile("ERROR", exception != null ? $"{message} - Exception: {exception.Message}" : message);
            }
        }

        public static void LogWarning(string message)
        {
            if (_loggingService != null)
            {
                _loggingService.LogWarning(message);
            }
            else
            {
                WriteToFile("WARN", message);
            }
        }

        public static void LogDebug(string message)
        {
            if (_loggingService != null)
            {
                _loggingService.LogDebug(message);
            }
            else
            {
                WriteToFile("DEBUG", message);
            }
        }

        /// <summary>
        /// Each line holds the local time to milliseconds, the level and the message. When today's
        /// file already exceeds 100 MiB (104,857,600 bytes), it is renamed to a name stamped with
        /// the current second, and the append then starts a fresh file under today's name. Any I/O
        /// error is swallowed, so a failed write never reaches the caller.
        /// </summary>
        private static void WriteToFile(string level, string message)
        {
            try
            {
                lock (_fileLock)
                {
                    var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    var logEntry = $"[{timestamp}] [{level}] {message}{Environment.NewLine}";

                    var logFilePath = GetCurrentLogFilePath();

                    if (File.Exists(logFilePath))
                    {
                        var fileInfo = new FileInfo(logFilePath);
                        if (fileInfo.Length > 100 * 1024 * 1024)
                        {
                            File.Move(logFilePath, GetNewLogFilePath());
                        }
                    }

                    File.AppendAllText(logFilePath, logEntry, System.Text.Encoding.UTF8);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gives one file per local calendar day, named from the prefix, an underscore, the date
        /// and .log.
        /// </summary>
        private static string GetCurrentLogFilePath()
        {
            var today = DateTime.Now.ToString("yyyy-MM-dd");
            return Path.Combine(_logDirectory, $"{_logFilePrefix}_{today}{_logFileExtension}");
        }

        private static string GetNewLogFilePath()
        {
            var timestamp = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            return Path.Combine(_logDirectory, $"{_logFilePrefix}_{timestamp}{_logFileExtension}");
        }
    }
}
