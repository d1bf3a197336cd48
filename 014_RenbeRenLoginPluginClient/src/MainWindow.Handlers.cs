/*
 * Handlers that connect the embedded web page, the JaldaRa host and the local download and scan
 * services. Page messages such as get-files, sync-files, upload-progress and export-data are
 * either forwarded to JaldaRa or acted on here, and JaldaRa's replies (current-files, export
 * result or failure) are passed back to the page. Three pieces of shared state coordinate this:
 * _fileScanCts under _fileScanLock lets only the newest folder scan report, _syncFilesDialogLock
 * runs sync batches one after another, and _exportTaskSources under _exportTaskLock maps each
 * requestId to a pending completion. An export is registered before the request is sent to
 * JaldaRa, resolved by CompleteExport, and then delivered by SendExportResultToWebAsync whole or
 * in chunks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Resources;
using RenbeRen.LoginPlugin.Utils;

namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>
    /// The menu, web and JaldaRa handlers that the other parts of MainWindow call.
    /// </summary>
    public partial class MainWindow
    {
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            RequestShutdown();
        }

        private async Task HandleProjectListClickAsync(string language, string country)
        {
            // Without an access token the login is shown instead, and this call does not go on to
            // open the list.
            if (string.IsNullOrEmpty(_pluginManager.GetAccessToken()))
            {
                await ShowLoginDirectly();
                return;
            }

            ShowProjectListDirectly(language, country);
        }

        /// <summary>Reloads the open project list for the current company, or opens it.</summary>
        private void ShowProjectListClick(string language, string country)
        {
            // A missing or hidden window is opened fresh rather than reloaded.
            if (_projectListWindow == null || !_projectListWindow.IsVisible)
            {
                ShowProjectListDirectly(language, country);
                return;
            }

            long? companyId = _pluginManager.GetCurrentCompanyId();
            // For example, a company id of 42 appends "&companyId=42"; with no current company
            // nothing is appended.
            string companyQuery = companyId.HasValue ? $"&companyId={companyId.Value}" : string.Empty;
            // The client type is _projectListClientType when set, otherwise _currentClientType.
            _projectListWindow.ReloadWithUrl($"{AuthConfig.ProjectListUrl}?token={_pluginManager.GetAccessToken()}&lang={language}&country={country}&clientType={_projectListClientType ?? _currentClientType}&accountType=dalvera_cad365{companyQuery}");
            ActivateAndBringToTop(_projectListWindow);
        }

        /// <summary>Menu 3: the cloud file list whose files are synced to the local dwg_fast_view folder.</summary>
        private void ShowSyncWindow(string lang, string country)
        {
            ShowFileListDirectly(lang, country, "dwg_fast_view");
        }

        /// <summary>Downloads a cloud file to the sync folder with progress to JaldaRa; on failure tells the user and returns false.</summary>
        private async Task<bool> DownloadFileAsync(string link, string targetPath)
        {
            try
            {
                // Each progress update from the download service is relayed to JaldaRa with the
                // name, progress, status, byte counts and error.
                await _downloadService.DownloadFileAsync(link, targetPath, info =>
                    SendDownloadProgressToJaldara(info.FileName, info.Progress, info.Status, info.DownloadedBytes, info.TotalBytes, info.Error));
                return true;
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] Download failed: {link} -> {targetPath}", ex);
                // Only an IOException from the delete is swallowed here; any other exception
                // leaves the method before the message below.
                try
                {
                    // A partial file would be taken for a downloaded one next time.
                    if (File.Exists(targetPath)) File.Delete(targetPath);
                }
                catch (IOException)
                {
                }

                // With the default pattern, a.dwg and "timeout" give "Could not download a.dwg:",
                // then a line break, then "timeout".
                string message = string.Format(LocalizationManager.GetString("Download.ErrorMessage", "Could not download {0}:{1}{2}"),
                    Path.GetFileName(targetPath), Environment.NewLine, ex.Message);
                // The dialog must run on the UI thread; awaiting it means false is returned only
                // after the delegate has run there.
                await Dispatcher.InvokeAsync(() => ShowBlockingDownloadErrorMessage(message));
                return false;
            }
        }

        /// <summary>Scans the local copy of the folder the web page shows and sends it the files-sync-status message.</summary>
        private async Task SendFilesSyncStatusAsync(string relativePath)
        {
            // Remembered so that HandleSyncFilesMessage can rescan the folder the page last asked
            // about.
            _lastRequestedSyncRelativePath = relativePath;
            CancellationToken token;
            // Cancelling the previous scan and taking a new token under the lock means that, of
            // overlapping requests, only the newest may send its result.
            lock (_fileScanLock)
            {
                _fileScanCts?.Cancel();
                _fileScanCts = new CancellationTokenSource();
                token = _fileScanCts.Token;
            }

            try
            {
                InitializeLocalFileServices();
                var status = await _localFileScanService.ScanLocalFilesAsync(relativePath, token);
                // Checked after the await because a newer request may have cancelled this scan
                // while it ran.
                if (!token.IsCancellationRequested)
                {
                    await SendMessageToBrowserAsync("files-sync-status", status);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one a cancelled scan may raise, is only logged and
                // never reaches the page.
                _loggingService.LogError($"[FileHandler] SendFilesSyncStatusAsync error: {ex.Message}", ex);
            }
        }

        /// <summary>get-files: asks JaldaRa for its open files; it answers with current-files.</summary>
        private void HandleGetFilesMessage(JsonElement root)
        {
            _loggingService.LogInfo("[FileHandler] get-files: asking JaldaRa for its current files");
            // The page's message is forwarded unchanged as the payload.
            SendStructuredMessageToJaldara("get-files", root);
        }

        /// <summary>JaldaRa's open files, handed on to the web page.</summary>
        private void HandleCurrentFiles(object payload)
        {
            // The send is not awaited, so any failure in it is not observed here.
            _ = SendMessageToBrowserAsync("current-files", payload);
        }

        /// <summary>sync-files: downloads the given cloud files into the sync folder, then sends the new sync status.</summary>
        private async void HandleSyncFilesMessage(JsonElement root)
        {
            // As an async void handler, its exceptions cannot reach a caller, so the whole body is
            // wrapped.
            try
            {
                // A message without a files array is ignored; an empty array still passes, sending
                // a count of 0 and a fresh status.
                if (!root.TryGetProperty("files", out var filesElement) || filesElement.ValueKind != JsonValueKind.Array)
                {
                    _loggingService.LogWarning("[FileHandler] sync-files message missing 'files' array");
                    return;
                }

                // One sync at a time, so that their error dialogs do not stack.
                await _syncFilesDialogLock.WaitAsync();
                // The try starts right after acquiring the lock so it is released even when the
                // save path lookup or a download throws.
                try
                {
                    // Materialised first so that the count can be sent before any download starts.
                    var files = filesElement.EnumerateArray().ToList();
                    string savePath = await GetEffectiveSavePathAsync();
                    // The count includes entries that are later skipped for having no link.
                    await SendSaveAsDownloadProgressFilesCountToJaldara("sync", files.Count);
                    foreach (var file in files)
                    {
                        string link = GetString(file, "link");
                        if (string.IsNullOrEmpty(link))
                        {
                            _loggingService.LogWarning("[FileHandler] sync-files: skipping entry without link");
                            continue;
                        }

                        // The entry's own fileName and savePath may be null; both go to the
                        // helpers together with the link and the base save path.
                        string targetPath = BuildTargetPath(savePath, NormalizeFileName(GetString(file, "fileName"), link), GetString(file, "savePath"));
                        // The result is ignored: a failed download has already been reported and
                        // its partial file removed, so the loop goes on to the next file.
                        await DownloadFileAsync(link, targetPath);
                    }
                }
                finally
                {
                    // Released before the rescan so that a waiting batch can start while the
                    // status is being built.
                    _syncFilesDialogLock.Release();
                }

                // Scans the folder from the last SendFilesSyncStatusAsync call, which need not be
                // where these files were saved.
                await SendFilesSyncStatusAsync(_lastRequestedSyncRelativePath);
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleSyncFilesMessage error: {ex.Message}", ex);
            }
        }

        /// <summary>upload-progress: the web page's upload of one file, shown in the progress popup and sent to JaldaRa.</summary>
        private void HandleUploadProgressMessage(JsonElement root)
        {
            string fileName = GetString(root, "fileName");
            // Updates without a file name are dropped with a warning.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                _loggingService.LogWarning("[FileHandler] upload-progress message missing 'fileName'");
                return;
            }

            // A missing or non-numeric progress becomes 0; for example, "progress": "50" sent as a
            // string gives 0.
            double progress = root.TryGetProperty("progress", out var progressEl) && progressEl.ValueKind == JsonValueKind.Number ? progressEl.GetDouble() : 0;
            string status = GetString(root, "status") ?? "uploading";
            string error = GetString(root, "error");

            UpdateProgressState(fileName, progress, status, "upload");
            var payload = new Dictionary<string, object>
            {
                ["fileName"] = fileName,
                ["progress"] = progress,
                ["status"] = status,
                ["transferType"] = "upload"
            };
            // The error key is added only when the page sent a non-blank error.
            if (!string.IsNullOrWhiteSpace(error))
            {
                payload["error"] = error;
            }

            SendStructuredMessageToJaldara("uploading", payload);
        }

        /// <summary>export-data: asks JaldaRa to export, waits for export_result or export_failed, and sends the result to the web page.</summary>
        private async void HandleExportDataMessage(JsonElement root)
        {
            // Without a requestId from the page, a 32-digit hex GUID is used so that the reply can
            // still be matched.
            string requestId = GetString(root, "requestId") ?? Guid.NewGuid().ToString("N");
            // Asynchronous continuations keep TrySetResult in CompleteExport from running the rest
            // of this handler, including large reads, inline on the caller's thread.
            var completion = new TaskCompletionSource<ExportResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Registered before the request is sent, so that even an immediate reply finds it.
            lock (_exportTaskLock)
            {
                _exportTaskSources[requestId] = completion;
            }

            try
            {
                // The page's message is copied with its type removed and its requestId set, which
                // overwrites the page's value or adds the generated one.
                var request = JsonSerializer.Deserialize<Dictionary<string, object>>(root.GetRawText());
                request.Remove("type");
                request["requestId"] = requestId;
                SendStructuredMessageToJaldara("export-data", request);
                _loggingService.LogInfo($"[FileHandler] export-data sent to JaldaRa, requestId={requestId}");

                // There is no timeout; the handler stays pending until CompleteExport resolves
                // this request.
                ExportResult result = await completion.Task;
                await SendExportResultToWebAsync(requestId, result);
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleExportDataMessage error: {ex.Message}", ex);
                // Failures are reported under the same requestId so that the page's request is not
                // left open.
                await SendMessageToBrowserAsync("export-data-result", new { requestId, success = false, error = ex.Message });
            }
            finally
            {
                // Removed whatever the outcome, so that later replies without a requestId cannot
                // touch this entry.
                lock (_exportTaskLock)
                {
                    _exportTaskSources.Remove(requestId);
                }
            }
        }

        private void HandleExportResult(object payload)
        {
            CompleteExport(payload, true);
        }

        private void HandleExportFailed(object payload)
        {
            CompleteExport(payload, false);
        }

        /// <summary>Completes the export with the payload's requestId, or every waiting export when it names none.</summary>
        private void CompleteExport(object payload, bool success)
        {
            // A payload that is not a JSON object becomes a default element of kind Undefined, so
            // every field below stays null.
            JsonElement json = payload is JsonElement element && element.ValueKind == JsonValueKind.Object ? element : default;
            bool hasFields = json.ValueKind == JsonValueKind.Object;
            string content = null;
            if (hasFields && json.TryGetProperty("content", out var contentEl))
            {
                // String content is taken as text, while other JSON is kept raw; for example,
                // {"content":{"a":1}} gives the text {"a":1}.
                content = contentEl.ValueKind == JsonValueKind.String ? contentEl.GetString() : contentEl.GetRawText();
            }

            var result = new ExportResult
            {
                Success = success,
                Content = content,
                FilePath = hasFields ? GetString(json, "path") : null,
                Error = hasFields ? GetString(json, "error") : null
            };
            // A failure that carries no message still gives the page an error text.
            if (!success && string.IsNullOrEmpty(result.Error))
            {
                result.Error = "Export failed";
            }

            string requestId = hasFields ? GetString(json, "requestId") : null;
            List<TaskCompletionSource<ExportResult>> waiting;
            lock (_exportTaskLock)
            {
                // With no requestId, every pending export receives this same result; with an
                // unknown id, the list is empty and nothing is completed.
                waiting = requestId == null
                    ? _exportTaskSources.Values.ToList()
                    : _exportTaskSources.Where(p => p.Key == requestId).Select(p => p.Value).ToList();
            }

            _loggingService.LogInfo($"[FileHandler] Export {(success ? "result" : "failed")} for requestId={requestId ?? "(any)"}, {waiting.Count} waiting");
            foreach (var completion in waiting)
            {
                // TrySetResult leaves a source that is already completed unchanged instead of
                // throwing.
                completion.TrySetResult(result);
            }
        }

        /// <summary>Sends the export to the web page: in one message, or above the threshold in chunks read from the file or text.</summary>
        private async Task SendExportResultToWebAsync(string requestId, ExportResult result)
        {
            if (!result.Success)
            {
                await SendMessageToBrowserAsync("export-data-result", new { requestId, success = false, error = result.Error });
                return;
            }

            // A file path takes precedence over inline content when both are present.
            bool fromFile = !string.IsNullOrEmpty(result.FilePath);
            // Size is measured in bytes; for example, "héllo" is 6 UTF-8 bytes.
            long size = fromFile ? new FileInfo(result.FilePath).Length : Encoding.UTF8.GetByteCount(result.Content ?? string.Empty);
            using TextReader reader = fromFile
                ? new StreamReader(new FileStream(result.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read, ExportFileStreamBufferSizeBytes), Encoding.UTF8)
                : new StringReader(result.Content ?? string.Empty);

            // Up to the threshold, the full text is sent in one message.
            if (size <= ExportContentChunkThresholdBytes)
            {
                await SendMessageToBrowserAsync("export-data-result", new { requestId, success = true, content = await reader.ReadToEndAsync() });
                return;
            }

            // A UTF-16 char takes at most 3 bytes in UTF-8, so a chunk stays within the chunk size.
            var buffer = new char[ExportContentChunkSizeBytes / 3];
            // Chunk numbers start at 0 so that the page can join the chunks in order.
            int index = 0;
            int read;
            // ReadBlockAsync fills the buffer until the end is reached, so every chunk but the
            // last is full.
            while ((read = await reader.ReadBlockAsync(buffer, 0, buffer.Length)) > 0)
            {
                // Peek returns -1 at the end of the text, which marks the last chunk; if the chunk
                // size were 300,000 bytes, a 250,000-char text would go out as chunks 0, 1 and 2
                // of 100,000, 100,000 and 50,000 chars, with isLast set only on chunk 2.
                await SendMessageToBrowserAsync("export-data-chunk", new { requestId, index = index++, content = new string(buffer, 0, read), isLast = reader.Peek() < 0 });
            }
        }
    }
}
