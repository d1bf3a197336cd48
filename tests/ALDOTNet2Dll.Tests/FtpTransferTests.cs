/*
 * Integration tests that drive the uploader against the FtpServer fixture. xUnit builds that
 * fixture once for this class and shares its server home across all the tests, so every test uses
 * file names of its own. Each test gets a new instance, and with it a new uploader and a new local
 * temp folder for the files it sends and receives. Calls that show a window go through
 * UiThread.Run, while the silent variants are called directly. A result of 1 means the transfer
 * succeeded and 0 means it failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALDOTNet2Dll.Tests
{
    public class FtpTransferTests : IClassFixture<FtpServer>, IDisposable
    {
        private readonly FtpServer _ftp;
        /// <summary>
        /// Created per test instance, so files prepared in one test are not left in the lists of
        /// the next.
        /// </summary>
        private readonly IFTPUploader _uploader = new FTPUploaderClass();
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ald-files-" + Guid.NewGuid().ToString("N"));

        public FtpTransferTests(FtpServer ftp)
        {
            _ftp = ftp;
            Directory.CreateDirectory(_dir);
        }

        /// <summary>
        /// Only the local folder is removed after each test; the server home keeps everything
        /// uploaded until the fixture is disposed.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        private string MakeFile(string name, string content)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void UploadSendsOneFileThroughTheWindow()
        {
            string file = MakeFile("single.txt", "one file");
            // The uploaded file lands directly in the virtual user's home under its local file
            // name.
            Assert.Equal(1, UiThread.Run(() => _uploader.Upload(file, _ftp.Address, FtpServer.User, FtpServer.Password, true)));
            Assert.Equal("one file", File.ReadAllText(Path.Combine(_ftp.Home, "single.txt")));

            // a modeless window reports its result once it closes
            string modeless = MakeFile("modeless.txt", "modeless");
            Assert.Equal(1, UiThread.Run(() => _uploader.Upload(modeless, _ftp.Address, FtpServer.User, FtpServer.Password, false)));
            Assert.Equal("modeless", File.ReadAllText(Path.Combine(_ftp.Home, "modeless.txt")));
        }

        [Fact]
        public void PreparedFilesGoUpAndComeBackThroughTheWindow()
        {
            _uploader.PrepareFileForUpload(MakeFile("a.txt", "first"));
            _uploader.PrepareFileForUpload(MakeFile("b.txt", "second"));
            Assert.Equal(1, UiThread.Run(() => _uploader.UploadPreparedFiles(_ftp.Address, FtpServer.User, FtpServer.Password, "ftp", true, false)));
            Assert.Equal("second", File.ReadAllText(Path.Combine(_ftp.Home, "b.txt")));

            // A separate "down" folder keeps the downloaded a.txt and b.txt apart from the sources
            // of the same name in _dir.
            string target = Directory.CreateDirectory(Path.Combine(_dir, "down")).FullName;
            _uploader.SetDownloadFolder(target);
            _uploader.PrepareFileForDownload("a.txt");
            _uploader.PrepareFileForDownload("b.txt");
            Assert.Equal(1, UiThread.Run(() => _uploader.DownloadPreparedFiles(_ftp.Address, FtpServer.User, FtpServer.Password, "ftp", true, false)));
            // Sorted by name because Directory.GetFiles gives no fixed order; exactly the two
            // prepared files must arrive.
            Assert.Equal(new[] { "a.txt", "b.txt" }, Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("first", File.ReadAllText(Path.Combine(target, "a.txt")));
        }

        [Fact]
        public void PreparedFilesGoUpAndComeBackSilently()
        {
            _uploader.PrepareFileForUpload(MakeFile("quiet.txt", "silent"));
            Assert.Equal(1, _uploader.UploadPreparedFiles("ftp://" + _ftp.Address + "/", FtpServer.User, FtpServer.Password, "ftp", false, true));
            Assert.True(File.Exists(Path.Combine(_ftp.Home, "quiet.txt")));

            // The download target is _dir itself, which still holds the source quiet.txt.
            _uploader.SetDownloadFolder(_dir);
            // Deleting the source first makes sure the check below reads the downloaded copy and
            // not the original.
            File.Delete(Path.Combine(_dir, "quiet.txt"));
            _uploader.PrepareFileForDownload("quiet.txt");
            Assert.Equal(1, _uploader.DownloadPreparedFiles(_ftp.Address, FtpServer.User, FtpServer.Password, "ftp", false, true));
            Assert.Equal("silent", File.ReadAllText(Path.Combine(_dir, "quiet.txt")));
        }

        [Fact]
        public void AWrongPasswordAMissingFileOrAnotherSchemeFails()
        {
            _uploader.PrepareFileForUpload(MakeFile("refused.txt", "no"));
            // With the wrong password the login fails, so the call returns 0 and nothing reaches
            // the server.
            Assert.Equal(0, _uploader.UploadPreparedFiles(_ftp.Address, FtpServer.User, "wrong", "ftp", false, true));
            Assert.False(File.Exists(Path.Combine(_ftp.Home, "refused.txt")));

            _uploader.SetDownloadFolder(_dir);
            _uploader.PrepareFileForDownload("not-there.txt");
            // A remote file that does not exist gives 0 and leaves no local file behind.
            Assert.Equal(0, _uploader.DownloadPreparedFiles(_ftp.Address, FtpServer.User, FtpServer.Password, "ftp", false, true));
            Assert.False(File.Exists(Path.Combine(_dir, "not-there.txt")));

            string file = MakeFile("elsewhere.txt", "no");
            _uploader.PrepareFileForUpload(file);
            Assert.Equal(0, _uploader.UploadPreparedFiles("sftp://" + _ftp.Address, FtpServer.User, FtpServer.Password, "ftp", false, true));
            var engine = new FTPUploader.FTPUploader();
            Assert.False(engine.uploadFiles("http://" + _ftp.Address, FtpServer.User, FtpServer.Password, "ftp", new List<string> { file }, null));
            Assert.NotEmpty(engine.LastError);
        }
    }
}
