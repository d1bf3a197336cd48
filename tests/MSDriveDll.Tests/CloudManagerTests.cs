/*
 * Tests both cloud managers through upload, list, download, revisions and removal. A new manager
 * is created for each operation. The constructor sets the environment variables and starts the web
 * server before any manager exists, and every manager reads its configuration from there. Dispose
 * stops the server and removes the test's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MSDriveDll;
using SolbeRex.Cloud;
using WebStandIn;
using Xunit;

namespace MSDriveDll.Tests
{
    /// <summary>
    /// The cloud managers as 005's dialogs call them (a fresh manager per operation): provider 1 is Google Drive
    /// against the web stand-in, 2 is OneDrive against the SDK stand-in's local app folder.
    /// </summary>
    public class CloudManagerTests : IDisposable
    {
        private const string Account = "tester@example.com";
        /// <summary>
        /// Each test class instance gets its own folder, so settings and drive contents never carry
        /// over between tests.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "MSDriveDll.Tests", Guid.NewGuid().ToString("N"));
        private readonly WebServer _server;

        public CloudManagerTests()
        {
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("ONEDRIVE_APPFOLDER", Path.Combine(_dir, "OneDrive", "AppFolder"));
            Environment.SetEnvironmentVariable("ONEDRIVE_ACCOUNT", Account);
            Environment.SetEnvironmentVariable("GOOGLE_DRIVE_STANDIN_DIR", Path.Combine(_dir, "GoogleDrive"));
            Environment.SetEnvironmentVariable("GOOGLE_DRIVE_ACCOUNT", Account);
            _server = WebServer.StartOnFreePort();
            // Google requests go to the server's free port, under the Drive v3 path.
            Environment.SetEnvironmentVariable("GOOGLE_DRIVE_BASEURI", _server.Prefix + "drive/v3/");
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Every manager shares one settings path, so a sign-in made through one manager is seen by
        /// the next.
        /// </summary>
        private ICloudManager Manager(int provider) => provider == 1
            ? (ICloudManager)new GoogleDriveManager { CloudSettingsPath = Path.Combine(_dir, "settings") }
            : new OneDriveManager { CloudSettingsPath = Path.Combine(_dir, "settings") };

        /// <summary>Uploads a temporary copy holding the bytes, as the upload dialog does, named after the project.</summary>
        private async Task<bool> Upload(int provider, byte[] content, string projectId, string projectName, List<int> progress = null)
        {
            // A GUID-named temporary file means repeated uploads never overwrite each other's
            // source.
            string tmp = Path.Combine(_dir, Guid.NewGuid().ToString("N") + ".tmp");
            File.WriteAllBytes(tmp, content);
            var manager = Manager(provider);
            if (progress != null)
                manager.UploadProgressChanged += (s, e) => progress.Add(e.ValueInPercent);
            // The third argument is the project's path. Its file name, "House.pro", becomes the
            // file's name in the cloud.
            return await manager.UploadFile(tmp, projectId, Path.Combine(_dir, "projects", projectName));
        }

        /// <summary>
        /// Fills the array with a pattern that wraps at 256, so different seeds give different
        /// contents. For example, Bytes(3, 1) gives 1, 8, 15.
        /// </summary>
        private static byte[] Bytes(int length, int seed) => Enumerable.Range(0, length).Select(i => (byte)(i * 7 + seed)).ToArray();

        [Fact]
        public async Task SignInGivesTheAccount()
        {
            Assert.Equal(Account, await Manager(1).SignIn());

            var oneDrive = new OneDriveManager();
            // This instance is created before sign-in, yet its SignOut below also affects
            // instances created afterwards.
            Assert.False(oneDrive.IsUserSignedIn());
            // OneDrive returns a fixed text instead of the account name.
            Assert.Equal("Signed in", await Manager(2).SignIn());
            Assert.True(new OneDriveManager().IsUserSignedIn());
            oneDrive.SignOut();
            Assert.False(new OneDriveManager().IsUserSignedIn());
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public async Task UploadTwiceListDownloadAndRemove(int provider)
        {
            byte[] first = Bytes(70000, 1), second = Bytes(90000, 2);
            var uploadProgress = new List<int>();
            Assert.True(await Upload(provider, first, "P-1", "House.pro"));
            // Progress is recorded only for the second upload of the same project.
            Assert.True(await Upload(provider, second, "P-1", "House.pro", uploadProgress));

            // Uploading the same project twice leaves one listed file, and that file has the
            // second upload's size.
            var file = Assert.Single(await Manager(provider).GetUploadedProjects());
            Assert.Equal("House.pro", file.FileNameWithExtension);
            Assert.Equal("House", file.FileNameWithoutExtension);
            Assert.Equal(second.Length, file.SizeInBytes);

            var downloadProgress = new List<int>();
            var downloader = Manager(provider);
            downloader.DownloadProgressChanged += (s, e) => downloadProgress.Add(e.ValueInPercent);
            string downloadDir = Directory.CreateDirectory(Path.Combine(_dir, "downloads")).FullName;
            // An empty revision id downloads the current content into the given folder, under the
            // file's name.
            string path = await downloader.DownloadFile(file.FileNameWithExtension, file.Id, file.SizeInBytes, "", downloadDir);
            Assert.Equal(Path.Combine(downloadDir, "House.pro"), path);
            Assert.Equal(second, File.ReadAllBytes(path));

            if (provider == 1)
            {
                // Google keeps the first upload as an older revision; the list holds only the older ones.
                var revision = Assert.Single(file.RevisionList);
                Assert.Equal(file.Id, revision.OriginalFileId);
                Assert.Equal(first.Length, revision.SizeInBytes);
                File.Delete(path);
                // Passing the revision's id and size downloads the first upload's bytes.
                path = await Manager(1).DownloadFile(file.FileNameWithExtension, file.Id, revision.SizeInBytes, revision.RevisionId, downloadDir);
                Assert.Equal(first, File.ReadAllBytes(path));
                Assert.Equal(100, uploadProgress.Last());
                Assert.Equal(100, downloadProgress.Last());
            }
            else
            {
                // OneDrive replaces the file in the app folder and lists no revisions.
                Assert.Empty(file.RevisionList);
                // Asking OneDrive for a revision gives an empty path instead of a file.
                Assert.Equal("", await Manager(2).DownloadFile(file.FileNameWithExtension, file.Id, file.SizeInBytes, "1", downloadDir));
            }

            Assert.True(await Manager(provider).RemoveFile(file.Id));
            Assert.Empty(await Manager(provider).GetUploadedProjects());
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public async Task DownloadOfAMissingIdGivesNoPath(int provider)
        {
            Assert.True(await Upload(provider, Bytes(10, 3), "P-1", "House.pro"));
            // An unknown id gives an empty path instead of throwing.
            Assert.Equal("", await Manager(provider).DownloadFile("Missing.pro", Guid.NewGuid().ToString("N"), 10, "", _dir));
        }

        [Fact]
        public async Task GoogleUploadMatchesOnNameAndProjectId()
        {
            // A project of the same name put on the drive by another program carries no appProperties.
            var google = (GoogleDriveManager)Manager(1);
            await google.SignIn();
            using (var stream = new MemoryStream(Bytes(5, 4)))
                await google.Service.Files.Create(new Google.Apis.Drive.v3.Data.File { Name = "House.pro" }, stream, "application/octet-stream").UploadAsync();

            // The file created without appProperties is not taken as P-1's earlier upload, so the
            // first P-1 upload makes a new file.
            Assert.True(await Upload(1, Bytes(20, 5), "P-1", "House.pro"));
            Assert.True(await Upload(1, Bytes(30, 6), "P-2", "House.pro"));
            // P-2 gets a file of its own despite the same name. The second P-1 upload becomes a
            // revision of the first P-1 file, which leaves sizes 5, 30 and 40 with one revision in
            // all.
            Assert.True(await Upload(1, Bytes(40, 7), "P-1", "House.pro"));

            var files = await Manager(1).GetUploadedProjects();
            Assert.All(files, f => Assert.Equal("House.pro", f.FileNameWithExtension));
            Assert.Equal(new long[] { 5, 30, 40 }, files.Select(f => f.SizeInBytes).OrderBy(s => s));
            Assert.Equal(1, files.Sum(f => f.RevisionList.Count));
        }

        [Fact]
        public async Task GoogleListAndUploadGoPastTheFirstPage()
        {
            // Drive pages hold 100 files, by name: the 100 "A.pro" files fill the first page.
            var google = (GoogleDriveManager)Manager(1);
            await google.SignIn();
            for (int i = 0; i < 100; i++)
                using (var stream = new MemoryStream(Bytes(1, i)))
                    await google.Service.Files.Create(new Google.Apis.Drive.v3.Data.File { Name = "A.pro" }, stream, "application/octet-stream").UploadAsync();

            Assert.True(await Upload(1, Bytes(20, 5), "P-1", "House.pro"));
            // The project file lies past the first page of results, yet the second upload still
            // finds it and adds a revision.
            Assert.True(await Upload(1, Bytes(30, 6), "P-1", "House.pro"));

            var files = await Manager(1).GetUploadedProjects();
            // There are 100 "A.pro" files and one "House.pro", so a count of 101 shows the listing
            // read past the first page.
            Assert.Equal(101, files.Count);
            Assert.Single(Assert.Single(files, f => f.FileNameWithExtension == "House.pro").RevisionList);
        }
    }
}
