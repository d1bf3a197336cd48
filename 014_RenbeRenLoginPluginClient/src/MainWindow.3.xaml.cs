/*
 * Handles the file-related JSON messages that come from the web page, and reports their progress
 * and results to JaldaRa as structured messages. Download requests (batch-download, save-as-file
 * and download-to-local) read either a files array or a single link. They choose a target folder,
 * build cleaned target paths through BuildTargetPath, and download the items one after another,
 * sending a "download-begin" count first and then per-file "downloading" updates. Open, import and
 * link requests first get a local copy through HandleDownloadFileToLocal, close the last CEF
 * window on the dispatcher, and then either pass the path to JaldaRa or open it with the Windows
 * shell. Settings messages lay the received fields over the stored settings, save them, refresh
 * the watched path and echo the notification block to JaldaRa.
 */
using CefSharp;
using RenbeRen.LoginPlugin.Utils;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Resources;
using RenbeRen.LoginPlugin.Services;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Timers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Forms;
using System.Windows.Interop;
using CefSharp.Handler;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenbeRen.LoginPlugin.Client
{
    public partial class MainWindow : Window, IJaldaraMessageSender, IWebCountryReceiver
    {
        #region SeverToWebMessage(extensions)
        /// <summary>
        /// Announces an upload to JaldaRa. It reads the file count and transfer type from the web
        /// message, adds the user's four notification flags, and sends one "upload-begin" message.
        /// No progress entries are created here.
        /// </summary>
        private async Task HandleUploadBeginMessage(JsonElement root)
        {
            try
            {
                // "size" is optional, and a missing value gives count 0. A non-numeric value makes
                // GetInt32 throw, so the catch below logs it and nothing is sent.
                var count = root.TryGetProperty("size", out var progressEl) ? progressEl.GetInt32() : 0;
                // A missing "transferType" gives "upload". A JSON null gives a null string, which
                // the ?? in the payload maps back to "upload".
                var transferType = root.TryGetProperty("transferType", out var statusEl) ? statusEl.GetString() : "upload";

                // The settings are read fresh on each call, so flags saved by
                // HandleSaveSettingsMessage apply to the next upload.
                var userProgressSetting = await _settingsStorageService.GetSettingProgressValueAsync();

                // The same payload shape is built by SendSaveAsDownloadProgressFilesCountToJaldara
                // for "download-begin"; only the message type and the meaning of count differ.
                var uploadPayload = new Dictionary<string, object?>
                {
                    ["transferType"] = transferType ?? "upload",
                    ["progress-setting"] = userProgressSetting.Progress,
                    ["alert-setting"] = userProgressSetting.Alert,
                    ["error-setting"] = userProgressSetting.Error,
                    ["success-setting"] = userProgressSetting.Success,
                    ["count"] = count
                };
                SendStructuredMessageToJaldara("upload-begin", uploadPayload);
                _loggingService.LogInfo($"[FileHandler] Sent upload progress to JaldaRa: type = upload-loading, transferType={transferType}, count={count}");
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the web page gets no reply.
                _loggingService.LogError($"[FileHandler] HandleUploadBeginMessage error: {ex.Message}", ex);
            }
        }

        //single file download progess
        private void SendDownloadProgressToJaldara(string fileName, int progress, string status, long downloadedBytes, long? totalBytes, string? errorMessage)
        {
            // Sends one "downloading" update labelled transferType "download", while the local
            // progress entry is recorded under category "sync". An update with a blank file name
            // is dropped without logging, because the name is what identifies the progress entry.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            var downloadPayload = new Dictionary<string, object?>
            {
                ["fileName"] = fileName,
                ["progress"] = progress,
                ["status"] = status,
                ["transferType"] = "download",
                ["downloadedBytes"] = downloadedBytes
            };

            // totalBytes is included only when known, so a transfer of unknown length sends
            // downloadedBytes alone.
            if (totalBytes.HasValue)
            {
                downloadPayload["totalBytes"] = totalBytes.Value;
            }

            // The "error" key appears only for a non-blank message, so a successful update has no
            // error key at all rather than an empty one.
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                downloadPayload["error"] = errorMessage!;
            }

            // Local progress state is updated before the message is sent.
            UpdateProgressState(fileName, progress, status, "sync");
            SendStructuredMessageToJaldara("downloading", downloadPayload);
            _loggingService.LogDebug($"[FileHandler] Sent download progress to JaldaRa: fileName={fileName}, progress={progress}, status={status}");
        }

        //Handle single downloader progress
        private void ForwardSaveAsDownloadProgressToJaldara(DownloadProgressInfo info)
        {
            // Progress callback for save-as-file downloads. Each report is recorded under category
            // "save-as" and then forwarded with transferType "save-as".
            UpdateProgressState(info.FileName, info.Progress, info.Status, "save-as");
            SendDownloadProgressToJaldaraRaw(info.FileName, info.Progress, info.Status, info.DownloadedBytes, info.TotalBytes, info.Error, "save-as");
        }

        //Send Save as downloader file count
        private async Task SendSaveAsDownloadProgressFilesCountToJaldara(string transferType, int size)
        {
            // A null or empty transferType is logged as an error, and no begin message is sent.
            if (string.IsNullOrEmpty(transferType))
            {
                _loggingService.LogError("[FileHandler] Sent download progress file size to JaldaRa: transferType is null or empty!");
                return;
            }

            // Reads the user's progress, alert, error and success flags so that JaldaRa receives
            // them together with the count.
            var userProgressSetting = await _settingsStorageService.GetSettingProgressValueAsync();

            var downloadPayload = new Dictionary<string, object?>
            {
                ["transferType"] = transferType,
                ["progress-setting"] = userProgressSetting.Progress,
                ["alert-setting"] = userProgressSetting.Alert,
                ["error-setting"] = userProgressSetting.Error,
                ["success-setting"] = userProgressSetting.Success,
                ["count"] = size
            };
            // Sent once per request, before any item's progress. The count covers only the entries
            // that passed filtering, for example 3 when one of 4 entries lacked a link.
            SendStructuredMessageToJaldara("download-begin", downloadPayload);
            _loggingService.LogDebug($"[FileHandler] Sent download progress file size to JaldaRa : transferType={transferType}, size={size}");
        }

        //Handle batch downloader progress
        private void ForwardBatchDownloadProgressToJaldara(DownloadProgressInfo info)
        {
            // Batch items are recorded and forwarded under the same "save-as" category and
            // transferType as save-as-file items, so both requests share one kind of progress
            // entry.
            UpdateProgressState(info.FileName, info.Progress, info.Status, "save-as");
            SendDownloadProgressToJaldaraRaw(info.FileName, info.Progress, info.Status, info.DownloadedBytes, info.TotalBytes, info.Error, "save-as");
        }

        /// <summary>
        /// Shared sender for updates whose local state the caller has already recorded. Unlike
        /// SendDownloadProgressToJaldara, it takes the transferType as an argument and leaves
        /// progress state untouched.
        /// </summary>
        private void SendDownloadProgressToJaldaraRaw(string fileName, int progress, string status, long downloadedBytes, long? totalBytes, string? errorMessage, string transferType)
        {
            if (string.IsNullOrWhiteSpace(fileName)) return;

            var payload = new Dictionary<string, object?>
            {
                ["fileName"] = fileName,
                ["progress"] = progress,
                ["status"] = status,
                ["transferType"] = transferType,
                ["downloadedBytes"] = downloadedBytes
            };

            // totalBytes and error follow the same optional-key rules as
            // SendDownloadProgressToJaldara.
            if (totalBytes.HasValue) payload["totalBytes"] = totalBytes.Value;
            if (!string.IsNullOrWhiteSpace(errorMessage)) payload["error"] = errorMessage!;

            SendStructuredMessageToJaldara("downloading", payload);
            _loggingService.LogDebug($"[FileHandler] Sent download progress to JaldaRa: fileName={fileName}, progress={progress}, status={status}, transferType={transferType}");
        }

        //Handle batch-download file message
        private async void HandleBatchDownloadMessage(JsonElement root)
        {
            // The whole body sits inside try/catch because the method is async void, so no caller
            // could observe an exception that escaped it.
            try
            {
                // A missing "files" property, or one that is not an array, ends the request with
                // only a warning.
                if (!root.TryGetProperty("files", out var filesElement) || filesElement.ValueKind != JsonValueKind.Array)
                {
                    _loggingService.LogWarning("[FileHandler] batch-download message missing 'files' array");
                    return;
                }

                var fileEntries = new List<(string url, string fileName, string? savePath)>();
                foreach (var fileElement in filesElement.EnumerateArray())
                {
                    var link = fileElement.TryGetProperty("link", out var linkEl) ? linkEl.GetString() : null;
                    var fileName = fileElement.TryGetProperty("fileName", out var fileNameEl) ? fileNameEl.GetString() : null;
                    var savePath = fileElement.TryGetProperty("savePath", out var savePathEl) ? savePathEl.GetString() : null;

                    // An entry needs a non-empty link and a non-empty fileName, while savePath may
                    // be null. Invalid entries are skipped rather than failing the request, so
                    // [{link, fileName}, {fileName}] yields one download.
                    if (!string.IsNullOrEmpty(link) && !string.IsNullOrEmpty(fileName))
                    {
                        fileEntries.Add((link, fileName, savePath));
                    }
                    else
                    {
                        _loggingService.LogWarning("[FileHandler] batch-download: skipping entry with missing link or fileName");
                    }
                }

                if (fileEntries.Count == 0)
                {
                    _loggingService.LogWarning("[FileHandler] batch-download: no valid entries in files array");
                    return;
                }

                _loggingService.LogInfo($"[FileHandler] Received batch-download request: {fileEntries.Count} file(s)");
                // Acquire the batch-download dialog lock before popping OpenFolderDialog
                // so a second concurrent batch-download (or overlapping save-as / per-file
                // download prompt) doesn't stack a second folder dialog on top of the first.
                await _batchDownloadDialogLock.WaitAsync();
                // Declared outside the try so that it can be read after the lock is released.
                string? selectedFolder;
                try
                {
                    // Waits for the user to choose a folder. The dialog title comes from the
                    // localization key, with the built-in text as a fallback.
                    selectedFolder = await ShowFolderBrowserDialogAsync(
                        LocalizationManager.GetString("BatchDownload.SelectFolder", "选择下载保存目录"));
                }
                finally
                {
                    // Released in finally, so an exception from the dialog cannot leave the lock
                    // held. The lock covers only the dialog and not the downloads below, so
                    // another batch can choose its folder while this one is still downloading.
                    _batchDownloadDialogLock.Release();
                }

                // A null or empty result counts as cancellation. Nothing has been sent to JaldaRa
                // at this point.
                if (string.IsNullOrEmpty(selectedFolder))
                {
                    _loggingService.LogInfo("[FileHandler] batch-download: user cancelled folder selection");
                    return;
                }

                var targetFolder = selectedFolder!;
                _loggingService.LogInfo($"[FileHandler] batch-download: user selected folder: {selectedFolder}");

                // The begin message goes out only after a folder has been chosen, so a cancelled
                // dialog produces no count message.
                await SendSaveAsDownloadProgressFilesCountToJaldara("batch-download", fileEntries.Count());

                // Each item is awaited before the next one starts, so the progress messages of one
                // request never interleave.
                foreach (var (url, fileName, savePath) in fileEntries)
                {
                    // savePath adds cleaned subfolders under the chosen folder. For example,
                    // folder "D:\Out", savePath "docs/v1" and fileName "a.dwg" give
                    // "D:\Out\docs\v1\a.dwg".
                    var targetPath = BuildTargetPath(targetFolder ?? string.Empty, fileName, savePath);
                    var targetDir = Path.GetDirectoryName(targetPath);
                    // The subfolders from savePath may not exist yet, and CreateDirectory makes
                    // the whole chain. An exception here is outside the per-item try, so it ends
                    // the remaining items through the outer catch.
                    if (!string.IsNullOrEmpty(targetDir) && !Directory.Exists(targetDir))
                    {
                        Directory.CreateDirectory(targetDir);
                    }

                    _loggingService.LogInfo($"[FileHandler] batch-download: downloading {fileName} -> {targetPath}");

                    try
                    {
                        // ForwardBatchDownloadProgressToJaldara is called for every progress
                        // report of this file.
                        await _downloadService.DownloadFileAsync(url, targetPath, ForwardBatchDownloadProgressToJaldara);
                    }
                    catch (Exception ex)
                    {
                        // A failed item is marked as failed under "save-as" with the exception
                        // text, and the loop goes on to the next entry.
                        MarkProgressItemAsFailed(fileName!, "save-as", ex.Message);
                        _loggingService.LogError($"[FileHandler] batch-download item failed: {fileName}, error: {ex.Message}", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleBatchDownloadMessage error: {ex.Message}", ex);
            }
        }

        //Handle a single troke of save-as file message
        private async void HandleSaveAsFileMessage(JsonElement root)
        {
            // As in the batch handler, this catch keeps exceptions from leaving the async void
            // method.
            try
            {
                if (!root.TryGetProperty("files", out var filesElement) || filesElement.ValueKind != JsonValueKind.Array)
                {
                    _loggingService.LogWarning("[FileHandler] save-as-file message missing 'files' array");
                    return;
                }

                var fileEntries = new List<(string url, string fileName, string? savePath)>();
                foreach (var fileElement in filesElement.EnumerateArray())
                {
                    var link = fileElement.TryGetProperty("link", out var linkEl) ? linkEl.GetString() : null;
                    var fileName = fileElement.TryGetProperty("fileName", out var fileNameEl) ? fileNameEl.GetString() : null;
                    // "format" is read before the entry is validated because it rewrites fileName.
                    var format = fileElement.TryGetProperty("format", out var formatEl) ? formatEl.GetString() : null;

                    if (!string.IsNullOrEmpty(format) && !string.IsNullOrEmpty(fileName))
                    {
                        // The extension is replaced with the lower-cased format. For example,
                        // "plan.dwg" with format "PDF" becomes "plan.pdf", and "plan" becomes
                        // "plan.pdf". Without a format the name stays as it was sent.
                        fileName = Path.GetFileNameWithoutExtension(fileName) + "." + format?.ToLower();
                    }

                    var savePath = fileElement.TryGetProperty("savePath", out var savePathEl) ? savePathEl.GetString() : null;

                    if (!string.IsNullOrEmpty(link) && !string.IsNullOrEmpty(fileName))
                    {
                        fileEntries.Add((link, fileName, savePath));
                    }
                    else
                    {
                        _loggingService.LogWarning("[FileHandler] save-as-file: skipping entry with missing link or fileName");
                    }
                }

                if (fileEntries.Count == 0)
                {
                    _loggingService.LogWarning("[FileHandler] save-as-file: no valid entries in files array");
                    return;
                }

                _loggingService.LogInfo($"[FileHandler] Received save-as-file request: {fileEntries.Count} file(s)");

                // Unlike batch-download, the folder comes from
                // _downloadService.SelectTargetDirectoryOnce, which receives only the first
                // entry's file name, and _batchDownloadDialogLock is not taken.
                var selectedFolder = _downloadService.SelectTargetDirectoryOnce(fileEntries[0].fileName);

                if (string.IsNullOrEmpty(selectedFolder))
                {
                    _loggingService.LogInfo("[FileHandler] save-as-file: user cancelled folder selection");
                    return;
                }

                var targetFolder = selectedFolder!;

                // As in the batch handler, the count is sent only after a folder has been chosen.
                await SendSaveAsDownloadProgressFilesCountToJaldara("save-as-file", fileEntries.Count());

                foreach (var (link, fileName, savePath) in fileEntries)
                {
                    var targetPath = BuildTargetPath(targetFolder, fileName, savePath);
                    var targetDir = Path.GetDirectoryName(targetPath);
                    if (!string.IsNullOrEmpty(targetDir) && !Directory.Exists(targetDir))
                    {
                        Directory.CreateDirectory(targetDir);
                    }

                    _loggingService.LogInfo($"[FileHandler] save-as-file: downloading {fileName} -> {targetPath}");

                    try
                    {
                        // ForwardSaveAsDownloadProgressToJaldara receives each progress report for
                        // this file.
                        await _downloadService.DownloadFileAsync(link, targetPath, ForwardSaveAsDownloadProgressToJaldara);
                    }
                    catch (Exception ex)
                    {
                        // A failure stops only this entry; it is marked under "save-as" and the
                        // remaining entries still download.
                        MarkProgressItemAsFailed(fileName!, "save-as", ex.Message);
                        _loggingService.LogError($"[FileHandler] save-as-file item failed: {fileName}, error: {ex.Message}", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleSaveAsFileMessage error: {ex.Message}", ex);
            }
        }

        #endregion

        #region FileMessageHandler(Extensions)
        /// <summary>
        /// 处理 download-file-to-local 请求：下载文件到本地
        /// </summary>
        private async Task<string?> HandleDownloadFileToLocal(JsonElement root)
        {
            // Shared by open-file, import-file and link-file. It resolves the local path for the
            // link, downloads only when no file exists there yet, and returns the path, or null
            // when the link is missing or the download fails.
            var link = root.TryGetProperty("link", out var linkEl) ? linkEl.GetString() : null;
            var rawFileName = root.TryGetProperty("fileName", out var fileNameEl) ? fileNameEl.GetString() : null;
            // NormalizeFileName falls back to the link's last path segment and then to a default
            // name, so fileName is never blank here.
            var fileName = NormalizeFileName(rawFileName, link);

            if (string.IsNullOrEmpty(link))
            {
                _loggingService.LogWarning("[FileHandler] download-file-to-local missing 'link'");
                return null;
            }

            _loggingService.LogInfo($"[FileHandler] Received download-file-to-local request: {fileName}");

            // The base folder is the stored location or the built-in default; see
            // GetEffectiveSavePathAsync.
            var effectiveSavePath = await GetEffectiveSavePathAsync();
            // The optional savePath from the message is cleaned inside BuildTargetPath, so it only
            // adds subfolders under the base folder.
            var relativeSavePath = root.TryGetProperty("savePath", out var savePathEl) ? savePathEl.GetString() : null;
            var targetPath = BuildTargetPath(effectiveSavePath, fileName, relativeSavePath);

            var directory = Path.GetDirectoryName(targetPath)!;
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
                _loggingService.LogInfo($"[FileHandler] Created directory: {directory}");
            }

            // A file already at the target path is returned without downloading and without a
            // "download-begin" message, so repeating a request with the same name and savePath
            // reuses the first copy.
            if (File.Exists(targetPath))
            {
                _loggingService.LogInfo($"[FileHandler] Local file already exists, skip download: {targetPath}");
                return targetPath;
            }

            _loggingService.LogInfo($"[FileHandler] Downloading file: {link} -> {targetPath}");

            // JaldaRa is told about one "sync" transfer before the download starts.
            await SendSaveAsDownloadProgressFilesCountToJaldara("sync", 1);

            // The window's own two-argument DownloadFileAsync reports its outcome as a bool; false
            // makes this method return null.
            bool success = await DownloadFileAsync(link!, targetPath);

            if (success)
            {
                _loggingService.LogInfo($"[FileHandler] File downloaded successfully: {targetPath}");
                return targetPath;
            }
            else
            {
                _loggingService.LogError($"[FileHandler] Failed to download file: {fileName}");
                return null;
            }
        }

        //Helper methods for filename and path
        private static string NormalizeFileName(string? fileName, string? link)
        {
            // The order of preference is the decoded name from the message, then the name taken
            // from the link, then the fixed default.
            var decodedFileName = TryDecodeFileName(fileName);
            if (!string.IsNullOrWhiteSpace(decodedFileName))
            {
                return decodedFileName!;
            }

            var fileNameFromLink = TryGetFileNameFromLink(link);
            return !string.IsNullOrWhiteSpace(fileNameFromLink) ? fileNameFromLink! : "downloaded_file.dwg";
        }

        private static string? TryDecodeFileName(string? fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }

            try
            {
                // Percent-escapes are decoded, so "plan%201.dwg" becomes "plan 1.dwg". If decoding
                // throws, the raw name is returned unchanged.
                return Uri.UnescapeDataString(fileName!);
            }
            catch
            {
                return fileName;
            }
        }

        private static string? TryGetFileNameFromLink(string? link)
        {
            if (string.IsNullOrWhiteSpace(link))
            {
                return null;
            }

            try
            {
                if (Uri.TryCreate(link!, UriKind.Absolute, out var uri))
                {
                    var decodedPath = Uri.UnescapeDataString(uri.AbsolutePath);
                    return Path.GetFileName(decodedPath);
                }
            }
            catch
            {
                // Ignore and fall back to null so the caller can use the default filename.
            }

            return null;
        }

        private string BuildTargetPath(string basePath, string fileName, string? relativeSavePath)
        {
            // A blank or fully stripped savePath returns null, and then the files go directly into
            // basePath.
            var normalizedRelativePath = NormalizeRelativeSavePath(relativeSavePath);
            var directory = string.IsNullOrEmpty(normalizedRelativePath)
                ? basePath
                : Path.Combine(basePath, normalizedRelativePath);

            // Only the last segment of fileName is kept and then cleaned. For example,
            // "x/../y:z.dwg" keeps "y:z.dwg", which becomes "y_z.dwg". Blank or dot-only results
            // fall back to the default name.
            var leafName = SanitizePathSegment((fileName ?? string.Empty).Split('/', '\\').Last());
            if (string.IsNullOrWhiteSpace(leafName) || leafName == "." || leafName == "..")
            {
                leafName = "downloaded_file.dwg";
            }

            // Neither the directory suffix nor the leaf can contain a separator, a drive colon or
            // a dot-only segment, so Path.Combine appends to basePath instead of replacing it.
            return Path.Combine(directory, leafName);
        }

        private static string? NormalizeRelativeSavePath(string? savePath)
        {
            if (string.IsNullOrWhiteSpace(savePath))
            {
                return null;
            }

            // Splits on both kinds of separator, drops empty pieces, cleans each segment, and
            // removes blank or dot-only ones. For example, "a/../b" becomes "a\b", and "/" or ".."
            // becomes null.
            var segments = savePath!
                .Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(SanitizePathSegment)
                .Where(segment => !string.IsNullOrWhiteSpace(segment) && segment != "." && segment != "..")
                .ToArray();

            return segments.Length == 0 ? null : Path.Combine(segments);
        }

        private static string SanitizePathSegment(string segment)
        {
            if (string.IsNullOrWhiteSpace(segment))
            {
                return string.Empty;
            }

            // The invalid set depends on the platform; on Windows it includes the separators, ':',
            // '*', '?', '"', '<', '>', '|' and control characters, and each of these becomes '_'.
            var invalidChars = Path.GetInvalidFileNameChars();
            var chars = segment!
                .Trim()
                .Select(ch => invalidChars.Contains(ch) ? '_' : ch)
                .ToArray();

            // Trailing dots and spaces are removed after trimming, so " report. " becomes
            // "report". Dot-only input such as ".." or "..." becomes empty, and callers then treat
            // it as blank.
            return new string(chars).TrimEnd('.', ' ');
        }

        #endregion

        #region Message Handler(Extensions)
        /// <summary>
        /// 处理 open-file 打开文件请求
        /// </summary>
        private async void HandleOpenFileMessage(JsonElement root)
        {
            try
            {
                var link = root.TryGetProperty("link", out var linkEl) ? linkEl.GetString() : null;
                // This fallback name is used only in the logs. The download reparses root through
                // HandleDownloadFileToLocal, which has its own fallback.
                var fileName = root.TryGetProperty("fileName", out var fileNameEl) ? fileNameEl.GetString() : "downloaded_file.dwg";

                // Without a link nothing is downloaded and no window is closed.
                if (string.IsNullOrEmpty(link))
                {
                    _loggingService.LogWarning("[FileHandler] open-file message missing 'link'");
                    return;
                }

                _loggingService.LogInfo($"[FileHandler] Received open-file request: {fileName}");

                var localPath = await HandleDownloadFileToLocal(root);
                if (string.IsNullOrEmpty(localPath))
                {
                    _loggingService.LogError($"[FileHandler] Failed to download file for open-file: {fileName}");
                    return;
                }

                // The CEF window is closed on the UI thread, and this is awaited before the file
                // is passed on.
                await Dispatcher.InvokeAsync(() =>
                {
                    _pluginManager.CloseLastCefWindow();
                });

                // The decision uses the extension of the actual local path, which can differ from
                // the name in the message after cleaning or default substitution.
                var extension = Path.GetExtension(localPath);

                // A ".pro" file in any letter case goes to JaldaRa as "open-file" instead of being
                // opened by Windows.
                if (extension.Equals(".pro", StringComparison.OrdinalIgnoreCase))
                {
                    _loggingService.LogInfo($"[FileHandler] .pro file detected, sending to JaldaRa: {localPath}");
                    SendOpenFileMessageToJaldara(localPath ?? string.Empty);
                }
                else if (IsExecutableExtension(extension))
                {
                    // Types matched by IsExecutableExtension are not launched. The downloaded file
                    // stays on disk, and only a warning is logged.
                    _loggingService.LogWarning($"[FileHandler] Executable file type not opened with Windows: {localPath}");
                }
                else
                {
                    _loggingService.LogInfo($"[FileHandler] Non-.pro file detected, opening with Windows: {localPath}");
                    // Every other type, including a file with no extension, is passed to the
                    // Windows shell.
                    OpenFileWithWindows(localPath ?? string.Empty);
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleOpenFileMessage error: {ex.Message}", ex);
            }

        }

        /// <summary>
        /// Use Windows system to open a single file
        /// </summary>
        /// <param name="filePath"></param>
        private void OpenFileWithWindows(string filePath)
        {
            try
            {
                // The file is checked first, so a missing file is logged as a warning rather than
                // reaching Process.Start.
                if (!File.Exists(filePath))
                {
                    _loggingService.LogWarning($"[FileHandler] File not found: {filePath}");
                    return;
                }

                // With UseShellExecute set to true, the shell picks the application associated
                // with the file's type.
                var startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = filePath,
                    UseShellExecute = true
                };

                System.Diagnostics.Process.Start(startInfo);

                _loggingService.LogInfo($"[FileHandler] Opened file with Windows: {filePath}");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] OpenFileWithWindows error: {ex.Message}", ex);
            }
        }

        private static bool IsExecutableExtension(string? extension)
        {
            // Extensions whose shell handling runs code, scripts, installers, shortcuts or
            // registry imports; open-file downloads these but never launches them.
            var executableExtensions = new[]
            {
                ".exe", ".com", ".bat", ".cmd", ".scr", ".pif", ".msi", ".msp", ".msc", ".cpl",
                ".ps1", ".psm1", ".vbs", ".vbe", ".js", ".jse", ".wsf", ".wsh", ".hta", ".jar",
                ".lnk", ".url", ".reg", ".scf", ".inf", ".application", ".appref-ms", ".gadget",
                ".settingcontent-ms", ".library-ms"
            };
            // The check ignores case and trailing dots or spaces, so ".EXE" and ".exe." both
            // match. A null or empty extension returns false.
            return !string.IsNullOrEmpty(extension)
                && executableExtensions.Contains(extension!.Trim().TrimEnd('.', ' '), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 向 JaldaRa 发送 open-file IPC 消息
        /// </summary>
        private void SendOpenFileMessageToJaldara(string localPath)
        {
            try
            {
                // The payload carries only the local path. The open, import and link senders
                // differ only in the message type.
                var openFilePayload = new Dictionary<string, object?>
                {
                    ["path"] = localPath
                };
                SendStructuredMessageToJaldara("open-file", openFilePayload);
                _loggingService.LogInfo($"[FileHandler] Sent open-file message to JaldaRa, path: {localPath}");
            }
            catch (Exception ex)
            {
                // Send failures are logged and not rethrown, so the calling handler finishes
                // normally.
                _loggingService.LogError($"[FileHandler] SendOpenFileMessageToJaldara error: {ex.Message}", ex);
            }
        }

        private void SendImportFileMessageToJaldara(string localPath)
        {
            try
            {
                var importFilePayload = new Dictionary<string, object?>
                {
                    ["path"] = localPath
                };
                SendStructuredMessageToJaldara("import-file", importFilePayload);
                _loggingService.LogInfo($"[FileHandler] Sent import-file message to JaldaRa, path: {localPath}");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] SendImportFileMessageToJaldara error: {ex.Message}", ex);
            }
        }

        private void SendLinkFileMessageToJaldara(string localPath)
        {
            try
            {
                var linkFilePayload = new Dictionary<string, object?>
                {
                    ["path"] = localPath
                };
                SendStructuredMessageToJaldara("link-file", linkFilePayload);
                _loggingService.LogInfo($"[FileHandler] Sent link-file message to JaldaRa, path: {localPath}");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] SendLinkFileMessageToJaldara error: {ex.Message}", ex);
            }
        }

        private async void HandleImportFileMessage(JsonElement root)
        {
            try
            {
                var link = root.TryGetProperty("link", out var linkEl) ? linkEl.GetString() : null;
                // This fallback name appears only in log lines.
                var fileName = root.TryGetProperty("fileName", out var fileNameEl) ? fileNameEl.GetString() : "imported_file.pro";

                if (string.IsNullOrEmpty(link))
                {
                    _loggingService.LogWarning("[FileHandler] import-file message missing 'link'");
                    return;
                }

                _loggingService.LogInfo($"[FileHandler] Received import-file request: {fileName}");

                var localPath = await HandleDownloadFileToLocal(root);
                if (string.IsNullOrEmpty(localPath))
                {
                    _loggingService.LogError($"[FileHandler] Failed to download file for import-file: {fileName}");
                    return;
                }

                await Dispatcher.InvokeAsync(() =>
                {
                    _pluginManager.CloseLastCefWindow();
                });
                // Import clears the shared progress state after closing the window; open-file and
                // link-file leave it as it is.
                ClearProgressState();

                _loggingService.LogInfo($"[FileHandler] Sending imported file to JaldaRa: {localPath}");
                SendImportFileMessageToJaldara(localPath ?? string.Empty);
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleImportFileMessage error: {ex.Message}", ex);
            }
        }

        private async void HandleLinkFileMessage(JsonElement root)
        {
            try
            {
                var link = root.TryGetProperty("link", out var linkEl) ? linkEl.GetString() : null;
                // This fallback name appears only in log lines.
                var fileName = root.TryGetProperty("fileName", out var fileNameEl) ? fileNameEl.GetString() : "linked_file.pro";

                if (string.IsNullOrEmpty(link))
                {
                    _loggingService.LogWarning("[FileHandler] link-file message missing 'link'");
                    return;
                }

                _loggingService.LogInfo($"[FileHandler] Received link-file request: {fileName}");

                var localPath = await HandleDownloadFileToLocal(root);
                if (string.IsNullOrEmpty(localPath))
                {
                    _loggingService.LogError($"[FileHandler] Failed to download file for link-file: {fileName}");
                    return;
                }

                await Dispatcher.InvokeAsync(() =>
                {
                    _pluginManager.CloseLastCefWindow();
                });

                _loggingService.LogInfo($"[FileHandler] Sending linked file to JaldaRa: {localPath}");
                // The linked file's local path is sent as a "link-file" message, after the window
                // has been closed.
                SendLinkFileMessageToJaldara(localPath ?? string.Empty);
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleLinkFileMessage error: {ex.Message}", ex);
            }
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// 获取有效的保存路径
        /// 使用 AppData 中存储的路径，找不到时回退到默认值
        /// </summary>
        private async Task<string> GetEffectiveSavePathAsync()
        {
            try
            {
                //Use Data Storage path in AppData，default is C:\ProgramData\Norlafen\RenbeRen2027\GCADCloudService
                var settings = await _settingsStorageService.LoadSettingsAsync();
                // The stored Location is used only if it is non-blank, differs from the built-in
                // default, and either exists or parses as a path. A folder that does not exist
                // yet, such as "E:\Cad", passes the parse check and is created later by
                // HandleDownloadFileToLocal.
                if (!string.IsNullOrWhiteSpace(settings.Location)
                    && settings.Location != "C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService")
                {
                    if (Directory.Exists(settings.Location) || IsValidPath(settings.Location))
                    {
                        _loggingService.LogInfo($"[FileHandler] Using settings path: {settings.Location}");
                        return settings.Location;
                    }
                }

                _loggingService.LogInfo("[FileHandler] Using default path: C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService");
                return "C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService";
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] GetEffectiveSavePathAsync error: {ex.Message}", ex);
                // Any error while loading settings falls back to the default, so callers always
                // get a non-empty path.
                return "C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService";
            }
        }

        private bool IsValidPath(string path)
        {
            try
            {
                // GetFullPath resolves relative input against the current directory, so
                // "Downloads" counts as valid. Input it rejects throws, and this method then
                // returns false.
                var fullPath = Path.GetFullPath(path);
                return !string.IsNullOrWhiteSpace(fullPath);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 发送消息到浏览器
        /// </summary>
        private async Task SendMessageToBrowserAsync(string type, object? data = null)
        {
            try
            {
                // SendToWeb runs on the UI thread, and only while the window is loaded; otherwise
                // the message is dropped with a warning.
                await Dispatcher.InvokeAsync(() =>
                {
                    if (this.IsLoaded)
                    {
                        SendToWeb(type, data);
                    }
                    else
                    {
                        _loggingService.LogWarning($"[FileHandler] Window not loaded, cannot send message: type={type}");
                    }
                });
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] SendMessageToBrowserAsync error: {ex.Message}", ex);
            }
        }
        #endregion

        #region Settings Message Handlers
        
        /// <summary>
        /// 处理 save-settings 消息 - 保存设置
        /// </summary>
        private async void HandleSaveSettingsMessage(JsonElement root)
        {
            try
            {
                _loggingService.LogInfo("[FileHandler] Received save-settings message");

                // 从 AppData 加载现有设置
                var settings = await _settingsStorageService.LoadSettingsAsync();

                // 如果消息中包含 closeWindow 字段，决定是否关闭窗口
                var closeWindow = !root.TryGetProperty("closeWindow", out var closeWindowEl) || closeWindowEl.GetBoolean();

                // 如果消息中包含其他设置字段，更新设置
                if (root.TryGetProperty("type", out var typeEl))
                {
                    // A JSON null here, as in the other string fields below, resets the field to
                    // its fixed default instead of leaving it unchanged.
                    settings.Type = typeEl.GetString() ?? "local";
                }

                if (root.TryGetProperty("location", out var locationEl))
                {
                    settings.Location = locationEl.GetString() ?? "C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService";
                }

                if (root.TryGetProperty("clickfile", out var clickFileEl))
                {
                    settings.ClickFile = clickFileEl.GetString() ?? "openfile";
                }

                if (root.TryGetProperty("filesDateFormat", out var filesDateFormatEl))
                {
                    settings.FilesDateFormat = filesDateFormatEl.GetString() ?? "YYYY-MM-DD HH:mm";
                }

                if (root.TryGetProperty("notification", out var notificationEl))
                {
                    // The notification block is replaced as a whole, and any missing sub-field
                    // becomes false. For example, {"progress": true} gives Progress true and
                    // Alert, Success and Error false.
                    settings.Notification = new NotificationSettings
                    {
                        Progress = notificationEl.TryGetProperty("progress", out var progressEl) && progressEl.GetBoolean(),
                        Alert = notificationEl.TryGetProperty("alert", out var alertEl) && alertEl.GetBoolean(),
                        Success = notificationEl.TryGetProperty("success", out var successEl) && successEl.GetBoolean(),
                        Error = notificationEl.TryGetProperty("error", out var errorEl) && errorEl.GetBoolean()
                    };
                }

                // 保存到 AppData
                await _settingsStorageService.SaveSettingsAsync(settings);

                _loggingService.LogInfo($"[FileHandler] Settings saved successfully: location={settings.Location}, clickfile={settings.ClickFile}");

                // 路径设置改变时，更新文件监视器路径
                await UpdateFileWatchPathAsync();

                //send message to JaldaRa

                var notificationPayload = new Dictionary<string, object?>();
                if (root.TryGetProperty("notification", out var notificationData))
                {
                    // The notification object is re-read from its raw JSON, so its values arrive
                    // as JsonElement instances. A JSON null yields an empty dictionary, and
                    // without a notification field an empty payload is still sent.
                    notificationPayload["notification"] = JsonSerializer.Deserialize<Dictionary<string, object?>>(notificationData.GetRawText()) ?? new Dictionary<string, object?>();
                }

                SendStructuredMessageToJaldara("settings", notificationPayload);
                _loggingService.LogInfo("[FileHandler] Sent settings message to JaldaRa with notification data");

                // Close window
                if (closeWindow)
                {
                    // Dispatcher.Invoke is synchronous, so this continuation waits until the close
                    // has run on the UI thread.
                    this.Dispatcher.Invoke(() => _pluginManager.CloseLastCefWindow());
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleSaveSettingsMessage error: {ex.Message}", ex);
                // 即使出错也关闭窗口
                this.Dispatcher.Invoke(() => _pluginManager.CloseLastCefWindow());
            }
        }

        #endregion
    }
}
