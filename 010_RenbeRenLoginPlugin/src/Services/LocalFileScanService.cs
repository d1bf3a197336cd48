/*
 * Scans one directory for model, drawing and image files and returns each file's name, size, full
 * path, last-write time and MD5 in a FilesSyncStatusMessage. The directory is the save location
 * from stored settings, or a built-in default path. A relative subpath can narrow it, and
 * ResolveScanRootPath keeps the result inside the save location. ScanLocalFilesAsync resolves the
 * path, lists matching top-level files, hashes each one with ComputeFileMd5Async and reports
 * progress after each file. Failures become Success false with an Error text instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Models;

namespace RenbeRen.LoginPlugin.Services
{
    public class LocalFileScanService
    {
        private readonly ILoggingService _loggingService;
        private readonly SettingsStorageService _settingsStorageService;
        /// <summary>
        /// Extensions match case-insensitively, so "A.DWG" and "a.dwg" both qualify; a file with no
        /// extension yields an empty string and never matches.
        /// </summary>
        private static readonly HashSet<string> SupportedExtensions = new(StringComparer.OrdinalIgnoreCase)
        {
            ".pro", ".ifc", ".dwg", ".dxf", ".rvt", ".rfa", ".skp", ".3ds", ".obj", ".fbx",
            ".pdf", ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff"
        };

        public LocalFileScanService(ILoggingService loggingService, SettingsStorageService settingsStorageService)
        {
            _loggingService = loggingService;
            _settingsStorageService = settingsStorageService;
        }

        /// <summary>
        /// Uses the settings Location only when it is non-blank, differs from the built-in default,
        /// and either exists or parses as a full path. IsValidPath does not check existence, so a
        /// well-formed but absent folder is accepted and later scans as empty. In every other case,
        /// including an exception while loading settings, it returns the built-in default.
        /// </summary>
        public async Task<string> GetEffectiveSavePathAsync()
        {
            try
            {
                var settings = await _settingsStorageService.LoadSettingsAsync();
                
                // 如果设置中有保存路径且不为空，优先使用
                if (!string.IsNullOrWhiteSpace(settings.Location) && settings.Location != "C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService")
                {
                    // 验证路径是否有效（存在或可以创建）
                    if (Directory.Exists(settings.Location) || IsValidPath(settings.Location))
                    {
                        _loggingService.LogInfo($"[LocalFileScan] Using settings path: {settings.Location}");
                        return settings.Location;
                    }
                }

                // 默认使用 C:\ProgramData\Norlafen\RenbeRen2027\GCADCloudService
                _loggingService.LogInfo("[LocalFileScan] Using default path: C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService");
                return "C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService";
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[LocalFileScan] GetEffectiveSavePathAsync error: {ex.Message}", ex);
                return "C:\\ProgramData\\Norlafen\\RenbeRen2027\\GCADCloudService";
            }
        }

        public async Task<FilesSyncStatusMessage> ScanLocalFilesAsync(
            string? relativePath = null,
            CancellationToken cancellationToken = default,
            Action<int, int>? progressCallback = null)
        {
            var result = new FilesSyncStatusMessage();

            try
            {
                var savePath = await GetEffectiveSavePathAsync();
                var scanRootPath = ResolveScanRootPath(savePath, relativePath);
                result.LocalPath = scanRootPath;

                // Cancellation is first checked here, after the settings load and path resolution,
                // which take no token.
                cancellationToken.ThrowIfCancellationRequested();

                // A missing root is not an error: the caller gets Success true, an empty Files
                // list and LocalPath set to the path that was looked for.
                if (!Directory.Exists(scanRootPath))
                {
                    _loggingService.LogInfo($"[LocalFileScan] Scan root does not exist, returning empty result: {scanRootPath}");
                    result.ScanTimeUtc = DateTime.UtcNow;
                    result.Success = true;
                    return result;
                }

                // Only the root's own files are listed, not subfolders; ToList fixes the set up
                // front so totalFiles is known before the first progress report.
                var files = Directory.EnumerateFiles(scanRootPath, "*.*", SearchOption.TopDirectoryOnly)
                    .Where(f => SupportedExtensions.Contains(Path.GetExtension(f)))
                    .ToList();
                var totalFiles = files.Count;
                var processedFiles = 0;

                foreach (var filePath in files)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // A file that vanishes or cannot be read is logged and skipped while the scan
                    // goes on; cancellation is rethrown so the outer handler ends the whole scan.
                    try
                    {
                        var fileInfo = new FileInfo(filePath);
                        var localFile = new LocalFileInfo
                        {
                            FileName = fileInfo.Name,
                            FileSize = fileInfo.Length,
                            FullPath = fileInfo.FullName,
                            LastModifiedUtc = fileInfo.LastWriteTimeUtc
                        };

                        // If hashing fails the file is still added, with FileMd5 as an empty
                        // string.
                        localFile.FileMd5 = await ComputeFileMd5Async(filePath, cancellationToken);

                        result.Files.Add(localFile);
                    }
                    catch (OperationCanceledException)
                    {
                        _loggingService.LogInfo("[LocalFileScan] Scan cancelled during file processing");
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _loggingService.LogWarning($"[LocalFileScan] Error processing file {filePath}: {ex.Message}");
                    }

                    // The counter also advances for skipped files: with three files where the
                    // second fails, the callback sees (1,3), (2,3), (3,3) while Files holds two
                    // entries.
                    processedFiles++;
                    progressCallback?.Invoke(processedFiles, totalFiles);
                }

                result.ScanTimeUtc = DateTime.UtcNow;
                result.Success = true;

                _loggingService.LogInfo($"[LocalFileScan] Scan completed: {result.Files.Count} files processed from {scanRootPath}");
            }
            catch (OperationCanceledException)
            {
                _loggingService.LogInfo("[LocalFileScan] Scan cancelled");
                result.Success = false;
                result.Error = "Scan cancelled";
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[LocalFileScan] ScanLocalFilesAsync error: {ex.Message}", ex);
                result.Success = false;
                result.Error = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Appends each non-blank, trimmed segment of relativePath to savePath, splitting on both
        /// slash kinds, then requires the full result to start with the full save path. Example:
        /// savePath D:\Models with "projA/ sub " gives D:\Models\projA\sub. With "../x",
        /// GetFullPath yields D:\x, which fails the prefix test, so the method logs a warning and
        /// returns savePath.
        /// </summary>
        private string ResolveScanRootPath(string savePath, string? relativePath)
        {
            if (string.IsNullOrWhiteSpace(relativePath))
            {
                return savePath;
            }

            var rootPath = savePath;
            var segments = (relativePath ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
            {
                return savePath;
            }

            foreach (var segment in segments)
            {
                var cleanSegment = segment.Trim();
                if (string.IsNullOrWhiteSpace(cleanSegment))
                {
                    continue;
                }

                rootPath = Path.Combine(rootPath, cleanSegment);
            }

            var normalizedSavePath = Path.GetFullPath(savePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var normalizedRootPath = Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            if (!normalizedRootPath.StartsWith(normalizedSavePath, StringComparison.OrdinalIgnoreCase))
            {
                _loggingService.LogWarning($"[LocalFileScan] Invalid relative scan path detected, fallback to root: {relativePath}");
                return savePath;
            }

            return normalizedRootPath;
        }

        /// <summary>
        /// Streams the file through MD5 in 81,920-byte blocks instead of loading it whole, and
        /// returns 32 lowercase hex digits. A 200,000-byte file is read as 81,920 + 81,920 + 36,160
        /// bytes, and the next zero-length read ends the loop. Errors other than cancellation are
        /// logged and give an empty string.
        /// </summary>
        private async Task<string> ComputeFileMd5Async(string filePath, CancellationToken cancellationToken)
        {
            try
            {
                using var md5 = MD5.Create();
                using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 81920, useAsync: true);

                var buffer = new byte[81920];
                int bytesRead;

                while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                {
                    md5.TransformBlock(buffer, 0, bytesRead, buffer, 0);
                }

                md5.TransformFinalBlock(Array.Empty<byte>(), 0, 0);

                if (md5.Hash == null)
                {
                    return string.Empty;
                }

                return BitConverter.ToString(md5.Hash).Replace("-", "").ToLowerInvariant();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _loggingService.LogWarning($"[LocalFileScan] ComputeFileMd5Async error for {filePath}: {ex.Message}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true for any string Path.GetFullPath accepts; it does not test whether the
        /// directory exists or can be created.
        /// </summary>
        private bool IsValidPath(string path)
        {
            try
            {
                var fullPath = Path.GetFullPath(path);
                return !string.IsNullOrWhiteSpace(fullPath);
            }
            catch
            {
                return false;
            }
        }
    }
}
