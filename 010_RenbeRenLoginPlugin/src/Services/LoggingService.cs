/*
 * Appends timestamped, leveled lines to UTF-8 log files in the configured directory, one file per
 * local date. Each Log method formats a line in WriteLog and passes it to WriteToFile, which holds
 * a lock while choosing the path and appending, and ignores any I/O error. The path moves to a new
 * dated file when the date changes, and to a file stamped to the second once the current file
 * passes 100 MiB. A background sweep started by the constructor deletes files created more than 30
 * days ago.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Config;

namespace RenbeRen.LoginPlugin.Services
{
    /// <summary>
    /// 日志服务实现
    /// </summary>
    public class LoggingService : ILoggingService
    {
        private readonly string _logDirectory;
        private readonly string _logFilePrefix;
        private readonly string _logFileExtension;
        /// <summary>
        /// Only read and replaced inside the _fileLock section, through GetOrCreateLogFilePath.
        /// </summary>
        private string? _currentLogFilePath;
        private readonly object _fileLock = new object();

        /// <summary>
        /// Creating the directory is not wrapped in a try, so a failure throws from the
        /// constructor, unlike write failures, which are silent.
        /// </summary>
        public LoggingService()
        {
            _logDirectory = LoggingConfig.LogDirectory;
            _logFilePrefix = "RenbeRen_LoginPlugin";
            _logFileExtension = ".log";

            // 确保日志目录存在
            if (!Directory.Exists(_logDirectory))
            {
                Directory.CreateDirectory(_logDirectory);
            }

            // 启动时清理旧日志文件
            Task.Run(() => CleanupOldLogs());
        }

        public void LogInfo(string message)
        {
            WriteLog("INFO", message);
        }

        public void LogError(string message, Exception? exception = null)
        {
            // Only the exception's Message is written. Its type and stack trace are dropped.
            string fullMessage = exception != null
                ? $"{message} - Exception: {exception.Message}"
                : message;

            WriteLog("ERROR", fullMessage);
        }

        public void LogWarning(string message)
        {
            WriteLog("WARN", message);
        }

        public void LogDebug(string message)
        {
            WriteLog("DEBUG", message);
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        private void WriteLog(string level, string message)
        {
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            string logEntry = $"[{timestamp}] [{level}] {message}{Environment.NewLine}";

            // 写入文件
            WriteToFile(logEntry);
        }

        /// <summary>
        /// 写入日志文件
        /// </summary>
        private void WriteToFile(string logEntry)
        {
            try
            {
                // Holding one lock around path selection and the append keeps concurrent callers
                // on this instance from choosing different rollover files or interleaving lines.
                lock (_fileLock)
                {
                    // 获取或创建带日期时间戳的日志文件路径
                    string logFilePath = GetOrCreateLogFilePath();
                    File.AppendAllText(logFilePath, logEntry, System.Text.Encoding.UTF8);
                }
            }
            catch (Exception)
            {
                // 文件写入失败时静默处理，避免日志写入本身产生异常影响程序运行
            }
        }

        /// <summary>
        /// 获取或创建日志文件路径
        /// </summary>
        private string GetOrCreateLogFilePath()
        {
            // A null path, or one that lacks today's local date, resets to the plain daily name. A
            // size rollover name also contains today's date, so it stays in use until the date
            // changes or it too passes the size limit.
            string currentPath = GetCurrentLogFilePath();

            // 检查是否需要创建新的日志文件（日期变化或文件过大）
            if (string.IsNullOrEmpty(_currentLogFilePath) ||
                !_currentLogFilePath!.Contains(DateTime.Now.ToString("yyyy-MM-dd")))
            {
                _currentLogFilePath = currentPath;
            }

            // 检查文件大小，如果超过最大大小则创建新文件
            if (File.Exists(_currentLogFilePath))
            {
                var fileInfo = new FileInfo(_currentLogFilePath);
                // 104857600 bytes is 100 MiB. Past that size, the path switches to the prefix, an
                // underscore, then date_HH-mm-ss and .log.
                if (fileInfo.Length > 104857600L)
                {
                    _currentLogFilePath = GetNewLogFilePath();
                }
            }

            return _currentLogFilePath ?? string.Empty;
        }

        /// <summary>
        /// 获取当前日志文件路径
        /// </summary>
        private string GetCurrentLogFilePath()
        {
            string dateStr = DateTime.Now.ToString("yyyy-MM-dd");
            return Path.Combine(_logDirectory, $"{_logFilePrefix}_{dateStr}{_logFileExtension}");
        }

        /// <summary>
        /// 获取新的日志文件路径（带时间戳）
        /// </summary>
        private string GetNewLogFilePath()
        {
            string timeStr = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            return Path.Combine(_logDirectory, $"{_logFilePrefix}_{timeStr}{_logFileExtension}");
        }

        /// <summary>
        /// 清理过期的日志文件（保留最近30天）
        /// </summary>
        public void CleanupOldLogs()
        {
            // Runs from the constructor on a thread-pool task, outside _fileLock, so it can
            // overlap with early writes. Failures are ignored both for each file and for the sweep
            // as a whole.
            try
            {
                if (!Directory.Exists(_logDirectory))
                    return;

                // Age is judged by file creation time, not by the date in the name. The pattern
                // matches both the daily files and the rollover files.
                DateTime cutoffDate = DateTime.Now.AddDays(-30);
                var logFiles = Directory.GetFiles(_logDirectory, $"{_logFilePrefix}*{_logFileExtension}");

                foreach (var file in logFiles)
                {
                    try
                    {
                        var fileInfo = new FileInfo(file);
                        if (fileInfo.CreationTime < cutoffDate)
                        {
                            fileInfo.Delete();
                        }
                    }
                    catch (Exception)
                    {
                        // 单个文件删除失败时继续处理其他文件
                    }
                }
            }
            catch (Exception)
            {
                // 清理过程中的异常静默处理
            }
        }
    }
}
