/*
 * Runs DownloadService against an in-process server that serves one file and answers 404
 * elsewhere. One test downloads into nested folders that do not exist yet and checks the bytes and
 * the order of the progress reports. The other checks that a 404 throws HttpRequestException,
 * reports an error and leaves no file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Services;
using Xunit;

namespace RenbeRenLoginPluginClient.Tests
{
    /// <summary>DownloadService as the client uses it for a cloud link: into a folder, with progress, throwing on failure.</summary>
    public class DownloadTests : IDisposable
    {
        /// <summary>
        /// Used both as the served body and as the expected file content and total size.
        /// </summary>
        private static readonly byte[] Drawing = Encoding.UTF8.GetBytes(new string('x', 200000));
        private readonly WebStandIn.WebServer _server = WebStandIn.WebServer.StartOnFreePort();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "fastview-download-" + Guid.NewGuid().ToString("N"));
        private readonly DownloadService _service = new DownloadService(new LoggingService());

        /// <summary>Serves the drawing at /files/plan.dwg; the server answers 404 elsewhere.</summary>
        public DownloadTests()
        {
            // The path is a regular expression, hence the escaped dot.
            _server.Map("GET", "/files/plan\\.dwg", (context, match) => WebStandIn.WebServer.Reply(context, 200, Drawing, "application/octet-stream"));
        }

        public void Dispose()
        {
            _server.Dispose();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task Link_IsDownloadedIntoItsFolderWithProgress()
        {
            // None of these folders exist yet, so the service must create them before writing.
            string target = Path.Combine(_folder, "7", "dwg_fast_view", "plan.dwg");
            var reports = new List<(string Status, int Progress, long Bytes, long? Total)>();

            await _service.DownloadFileAsync(_server.Prefix + "files/plan.dwg", target, p => reports.Add((p.Status, p.Progress, p.DownloadedBytes, p.TotalBytes)));

            Assert.Equal(Drawing, File.ReadAllBytes(target));
            // The last report is success at 100 with downloaded and total bytes both equal to the
            // file length; every earlier one is downloading.
            Assert.Equal(("success", 100, (long)Drawing.Length, (long?)Drawing.Length), reports[reports.Count - 1]);
            Assert.All(reports.GetRange(0, reports.Count - 1), r => Assert.Equal("downloading", r.Status));
        }

        [Fact]
        public async Task MissingLink_ThrowsAndReportsTheError()
        {
            string target = Path.Combine(_folder, "missing.dwg");
            DownloadProgressInfo last = null;

            await Assert.ThrowsAsync<HttpRequestException>(() => _service.DownloadFileAsync(_server.Prefix + "files/missing.dwg", target, p => last = p));

            Assert.Equal("error", last.Status);
            Assert.False(string.IsNullOrEmpty(last.Error));
            Assert.False(File.Exists(target));
        }
    }
}
