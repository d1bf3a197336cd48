using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenbeRen.LoginPlugin.Services
{
    public class DownloadProgressInfo
    {
        public string FileName { get; set; } = string.Empty;
        public int Progress { get; set; }
        /// <summary>"downloading", "success" or "error".</summary>
        public string Status { get; set; } = string.Empty;
        public long DownloadedBytes { get; set; }
        public long? TotalBytes { get; set; }
        public string? Error { get; set; }
    }

    /// <summary>Downloads files over HTTP to a local path, with progress.</summary>
    public class DownloadService
    {
        private static readonly HttpClient HttpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(30) };
        private readonly ILoggingService _loggingService;

        public DownloadService(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        /// <summary>Downloads the URL to the file and returns its path; throws when the download fails.</summary>
        public async Task<string> DownloadFileAsync(string url, string filePath, Action<DownloadProgressInfo>? progress = null)
        {
            var info = new DownloadProgressInfo { FileName = Path.GetFileName(filePath), Status = "downloading" };
            try
            {
                string? directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory))
                    Directory.CreateDirectory(directory);

                using (var response = await HttpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();
                    info.TotalBytes = response.Content.Headers.ContentLength;
                    using (var source = await response.Content.ReadAsStreamAsync())
                    using (var target = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 81920, true))
                    {
                        var buffer = new byte[81920];
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read);
                            info.DownloadedBytes += read;
                            if (info.TotalBytes > 0)
                                info.Progress = (int)(info.DownloadedBytes * 100 / info.TotalBytes.Value);
                            progress?.Invoke(info);
                        }
                    }
                }

                info.Progress = 100;
                info.Status = "success";
                progress?.Invoke(info);
                _loggingService.LogInfo($"[DownloadService] Downloaded {url} -> {filePath}");
                return filePath;
            }
            catch (Exception ex)
            {
                info.Status = "error";
                info.Error = ex.Message;
                progress?.Invoke(info);
                _loggingService.LogError($"[DownloadService] Download failed: {url}", ex);
                throw;
            }
        }

        /// <summary>Asks once for the folder to save the files in; null when the user cancels.</summary>
        public string? SelectTargetDirectoryOnce(string fileName)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = fileName, ShowNewFolderButton = true })
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }
    }
}
