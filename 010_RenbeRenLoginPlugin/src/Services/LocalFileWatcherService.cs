/*
 * Watches one directory tree with a FileSystemWatcher and turns its created, deleted, changed and
 * renamed notifications into debounced FileChanged and FilesNeedRescan events. Each notification
 * restarts a 500 ms timer held in _debounceCts under _debounceLock, so a burst produces only the
 * last notification's event. StartWatching, UpdateWatchPath and StopWatching replace or tear down
 * the watcher and share _currentWatchPath. StopWatching also cancels any pending timer, and a
 * watcher error triggers a restart on the same path after one second.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RenbeRen.LoginPlugin.Services
{
    public class LocalFileWatcherService : IDisposable
    {
        private readonly ILoggingService _loggingService;
        private FileSystemWatcher? _watcher;
        private bool _disposed;
        private string _currentWatchPath = string.Empty;
        private CancellationTokenSource? _debounceCts;
        /// <summary>
        /// Guards _debounceCts, which watcher callback threads and StopWatching both replace.
        /// </summary>
        private readonly object _debounceLock = new();
        private const int DebounceDelayMs = 500;

        public event EventHandler<FileChangedEventArgs>? FileChanged;
        public event EventHandler? FilesNeedRescan;

        public LocalFileWatcherService(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        /// <summary>
        /// Returns early for a blank path or when it is already watching the same path. Otherwise
        /// it tears down the old watcher first, so at most one watcher is live. A missing directory
        /// is created before watching. Any failure is logged and leaves _watcher null and
        /// _currentWatchPath empty.
        /// </summary>
        public void StartWatching(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                _loggingService.LogWarning("[FileWatcher] Cannot start watching: path is empty");
                return;
            }

            // The comparison is exact and case-sensitive, so "C:\Data" and "c:\data" count as
            // different paths and cause a restart.
            if (_watcher != null && _currentWatchPath == path)
            {
                _loggingService.LogInfo($"[FileWatcher] Already watching: {path}");
                return;
            }

            StopWatching();

            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    _loggingService.LogInfo($"[FileWatcher] Created directory: {path}");
                }

                _watcher = new FileSystemWatcher(path)
                {
                    NotifyFilter = NotifyFilters.FileName
                                 | NotifyFilters.DirectoryName
                                 | NotifyFilters.Size
                                 | NotifyFilters.LastWrite,
                    IncludeSubdirectories = true,
                    EnableRaisingEvents = true
                };

                _watcher.Created += OnFileCreated;
                _watcher.Deleted += OnFileDeleted;
                _watcher.Changed += OnFileChanged;
                _watcher.Renamed += OnFileRenamed;
                _watcher.Error += OnWatcherError;

                _currentWatchPath = path;
                _loggingService.LogInfo($"[FileWatcher] Started watching: {path}");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileWatcher] StartWatching error: {ex.Message}", ex);
            }
        }

        public void StopWatching()
        {
            if (_watcher != null)
            {
                try
                {
                    _watcher.EnableRaisingEvents = false;
                    _watcher.Created -= OnFileCreated;
                    _watcher.Deleted -= OnFileDeleted;
                    _watcher.Changed -= OnFileChanged;
                    _watcher.Renamed -= OnFileRenamed;
                    _watcher.Error -= OnWatcherError;
                    _watcher.Dispose();
                    _watcher = null;
                    _loggingService.LogInfo($"[FileWatcher] Stopped watching: {_currentWatchPath}");
                    _currentWatchPath = string.Empty;
                }
                catch (Exception ex)
                {
                    _loggingService.LogError($"[FileWatcher] StopWatching error: {ex.Message}", ex);
                }
            }

            // Cancelling the pending debounce timer keeps an event from firing after watching has
            // stopped or moved to another path.
            lock (_debounceLock)
            {
                _debounceCts?.Cancel();
                _debounceCts = null;
            }
        }

        /// <summary>
        /// Restarts only when the path text differs from the current one; otherwise it does
        /// nothing.
        /// </summary>
        public void UpdateWatchPath(string newPath)
        {
            if (string.IsNullOrWhiteSpace(newPath))
                return;

            if (_currentWatchPath != newPath)
            {
                _loggingService.LogInfo($"[FileWatcher] Updating watch path from '{_currentWatchPath}' to '{newPath}'");
                StartWatching(newPath);
            }
        }

        public string CurrentWatchPath => _currentWatchPath;

        public bool IsWatching => _watcher?.EnableRaisingEvents ?? false;

        private void OnFileCreated(object sender, FileSystemEventArgs e)
        {
            _loggingService.LogInfo($"[FileWatcher] File created: {e.Name}");
            RaiseFileChangedDebounced(FileChangeType.Created, e.FullPath, e.Name);
        }

        private void OnFileDeleted(object sender, FileSystemEventArgs e)
        {
            _loggingService.LogInfo($"[FileWatcher] File deleted: {e.Name}");
            RaiseFileChangedDebounced(FileChangeType.Deleted, e.FullPath, e.Name);
        }

        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            _loggingService.LogInfo($"[FileWatcher] File changed: {e.Name}");
            RaiseFileChangedDebounced(FileChangeType.Modified, e.FullPath, e.Name);
        }

        private void OnFileRenamed(object sender, RenamedEventArgs e)
        {
            _loggingService.LogInfo($"[FileWatcher] File renamed: {e.OldName} -> {e.Name}");
            RaiseFileChangedDebounced(FileChangeType.Renamed, e.FullPath, e.Name, e.OldFullPath, e.OldName);
        }

        /// <summary>
        /// Waits one second on a thread-pool continuation, then stops and restarts on whatever path
        /// is current at that moment. If StopWatching ran in between, that path is empty and
        /// StartWatching returns without watching.
        /// </summary>
        private void OnWatcherError(object sender, ErrorEventArgs e)
        {
            var ex = e.GetException();
            _loggingService.LogError($"[FileWatcher] Watcher error: {ex.Message}", ex);
            if (!string.IsNullOrEmpty(_currentWatchPath))
            {
                System.Threading.Tasks.Task.Delay(1000).ContinueWith(_ =>
                {
                    var path = _currentWatchPath;
                    StopWatching();
                    StartWatching(path);
                });
            }
        }

        /// <summary>
        /// Each call cancels the previous delay and starts a new one, so only the last notification
        /// in a burst survives. Example: a file created at 0 ms and another deleted at 200 ms give
        /// a single Deleted event at about 700 ms, and the Created event is dropped. Both events
        /// are raised on a thread-pool thread, FileChanged before FilesNeedRescan.
        /// </summary>
        private void RaiseFileChangedDebounced(FileChangeType changeType, string fullPath, string fileName, string? oldFullPath = null, string? oldFileName = null)
        {
            lock (_debounceLock)
            {
                _debounceCts?.Cancel();
                _debounceCts = new CancellationTokenSource();

                var cts = _debounceCts;
                System.Threading.Tasks.Task.Delay(DebounceDelayMs, cts.Token).ContinueWith(t =>
                {
                    // A cancelled delay still runs this continuation, because no continuation
                    // options are given, so this check is what suppresses superseded events.
                    if (t.IsCanceled) return;

                    FileChanged?.Invoke(this, new FileChangedEventArgs
                    {
                        ChangeType = changeType,
                        FullPath = fullPath,
                        FileName = fileName ?? Path.GetFileName(fullPath),
                        OldFullPath = oldFullPath,
                        OldFileName = oldFileName
                    });

                    FilesNeedRescan?.Invoke(this, EventArgs.Empty);
                }, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// A second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                StopWatching();
                _disposed = true;
            }
        }
    }

    /// <summary>
    /// Carries one debounced change; OldFullPath and OldFileName are set only for renames.
    /// </summary>
    public class FileChangedEventArgs : EventArgs
    {
        public FileChangeType ChangeType { get; set; }
        public string FullPath { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string? OldFullPath { get; set; }
        public string? OldFileName { get; set; }
    }
}
