using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.DataManagement;
using WebStandIn;
using Xunit;

namespace ACCModule.Tests
{
    /// <summary>Starts the web stand-in, points the service address at it and puts the browser stand-in first on PATH.</summary>
    public sealed class CloudFixture : IDisposable
    {
        public WebServer Server { get; } = WebServer.StartOnFreePort();

        public CloudFixture()
        {
            Environment.SetEnvironmentVariable("ACC_API_BASE", Server.Prefix);
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output folder to the folder that holds FrontEnd.sln, so the
            // run needs the solution to be an ancestor of that output folder.
            while (!File.Exists(Path.Combine(dir.FullName, "FrontEnd.sln")))
                dir = dir.Parent;
            // Environment variables belong to the whole process. Both settings therefore hold for
            // every test that runs in it from here on.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir.FullName, "stubs", "Browser") + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        public void Dispose() => Server.Dispose();
    }

    public class ACCHandlerTests : IClassFixture<CloudFixture>, IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("acc").FullName;

        public ACCHandlerTests(CloudFixture fixture) { }

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Each call performs a fresh Login and keeps only the access token.
        /// </summary>
        private static async Task<string> SignIn() => (await ACCHandler.Login()).accessToken;

        /// <summary>
        /// Single() makes the test fail unless the account sees exactly one hub. The region is also
        /// returned, because the member and permission calls need it.
        /// </summary>
        private static async Task<(string project, string hub, int region)> ProjectA(string token)
        {
            var hub = (await ACCHandler.GetHubs(token)).Single();
            return ((await ACCHandler.GetProjects(token, hub.Id)).Single(p => p.Name == "Project A").Id, hub.Id, hub.Region);
        }

        /// <summary>
        /// Each call asks again for the hubs, the projects and the top folders of Project A, and
        /// then picks a folder by its exact name.
        /// </summary>
        private static async Task<string> Folder(string token, string name)
        {
            var (project, hub, _) = await ProjectA(token);
            return (await ACCHandler.GetTopFolders(token, hub, project)).Single(f => f.Name == name).Id;
        }

        /// <summary>
        /// The text also names a subfolder, so two files with the same name and different texts get
        /// separate paths. For example, Write("upload.txt", "first") gives _dir/first/upload.txt
        /// containing "first".
        /// </summary>
        private string Write(string name, string text)
        {
            Directory.CreateDirectory(Path.Combine(_dir, text));
            string path = Path.Combine(_dir, text, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public async Task SignIn_Refresh_SignOut()
        {
            var (access, refresh, expiresAtMs) = await ACCHandler.Login();
            // Login gives the expiry as Unix milliseconds, so a token that is still valid has an
            // expiry later than now.
            Assert.True(expiresAtMs > DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            Assert.Single(await ACCHandler.GetHubs(access));

            var renewed = await ACCHandler.Refresh(refresh);
            Assert.NotEqual(access, renewed.accessToken);
            Assert.Single(await ACCHandler.GetHubs(renewed.accessToken));
            await Assert.ThrowsAsync<HttpRequestException>(() => ACCHandler.Refresh(refresh)); // a refresh token serves once

            await ACCHandler.Logout(renewed.accessToken);
            // After Logout the same token is refused: GetHubs throws DataManagementApiException,
            // which carries the 401 response.
            var ex = await Assert.ThrowsAsync<DataManagementApiException>(() => ACCHandler.GetHubs(renewed.accessToken));
            Assert.Equal(HttpStatusCode.Unauthorized, ex.HttpResponseMessage.StatusCode);
        }

        [Fact]
        public async Task Lists_HubsProjectsFoldersAndContents()
        {
            string token = await SignIn();
            var hub = (await ACCHandler.GetHubs(token)).Single();
            Assert.Equal("Stand-in Hub", hub.Name);
            var projects = await ACCHandler.GetProjects(token, hub.Id);
            Assert.Equal(new[] { "Project A", "Project B" }, projects.Select(p => p.Name).OrderBy(n => n)); // the component library is left out
            // projects[0] is whichever project the service lists first, so the listing must hold
            // for that project.
            var top = await ACCHandler.GetTopFolders(token, hub.Id, projects[0].Id);
            Assert.Equal(new[] { "Plans", "Project Files" }, top.Select(f => f.Name).OrderBy(n => n));
            var contents = await ACCHandler.GetFolderContents(token, projects[0].Id, top.Single(f => f.Name == "Project Files").Id);
            Assert.True(contents.Single(c => c.Name == "Drawings").IsFolder);
        }

        [Fact]
        public async Task Upload_MakesAnItem_AndASecondUploadOfTheNameAVersion()
        {
            string token = await SignIn();
            var (project, _, _) = await ProjectA(token);
            string folder = await Folder(token, "Plans");

            // UploadFile is synchronous and is not awaited, so the item can be listed on the very
            // next line.
            ACCHandler.UploadFile(token, project, folder, Write("upload.txt", "first"));
            var item = (await ACCHandler.GetFolderContents(token, project, folder)).Single(c => c.Name == "upload.txt");
            Assert.False(item.IsFolder);
            ACCHandler.UploadFile(token, project, folder, Write("upload.txt", "second!"));

            // The item id is unchanged after the second upload, so the upload added a version
            // instead of a new item.
            Assert.Equal(item.Id, (await ACCHandler.GetFolderContents(token, project, folder)).Single(c => c.Name == "upload.txt").Id);
            var versions = await ACCHandler.GetFileVersions(token, project, folder, "upload.txt");
            // Versions come back newest first.
            Assert.Equal(new[] { 2, 1 }, versions.Select(v => v.VersionNumber));
            // The sizes are the byte counts of the two texts: "second!" is 7 bytes and "first" is
            // 5, since File.WriteAllText writes UTF-8 without a byte order mark.
            Assert.Equal(new[] { 7L, 5L }, versions.Select(v => v.SizeBytes));
            Assert.All(versions, v => Assert.Equal("Stand-in User", v.CreateUserName));
        }

        [Fact]
        public async Task Download_LatestVersion_AndAGivenVersion()
        {
            string token = await SignIn();
            var (project, _, _) = await ProjectA(token);
            string folder = await Folder(token, "Project Files");
            ACCHandler.UploadFile(token, project, folder, Write("download.txt", "old"));
            ACCHandler.UploadFile(token, project, folder, Write("download.txt", "new"));

            string latest = Path.Combine(_dir, "latest.txt"), first = Path.Combine(_dir, "first.txt");
            await ACCHandler.DownloadFileLatestVersion(token, project, folder, "download.txt", latest);
            Assert.Equal("new", File.ReadAllText(latest));
            var v1 = (await ACCHandler.GetFileVersions(token, project, folder, "download.txt")).Single(v => v.VersionNumber == 1);
            // A given version is fetched through its storage URN alone, without the project or the
            // folder.
            await ACCHandler.DownloadFileByVersion(token, v1.StorageUrn, first);
            Assert.Equal("old", File.ReadAllText(first));
            // A file name that is not in the folder gives InvalidOperationException rather than an
            // HTTP error.
            await Assert.ThrowsAsync<InvalidOperationException>(() =>
                ACCHandler.DownloadFileLatestVersion(token, project, folder, "missing.txt", latest));
        }

        [Fact]
        public async Task Permissions_SetAndRead_ForAProjectMember()
        {
            string token = await SignIn();
            var (project, _, region) = await ProjectA(token);
            string folder = await Folder(token, "Plans");
            const string email = "colleague@example.com";

            // Setting a level fails for an address that is not yet a project member.
            await Assert.ThrowsAsync<InvalidOperationException>(() => ACCHandler.SetAccessLevelToFolder(token, project, folder, email, region, "VIEW", false));
            // The first add returns 201; adding the same address again returns 409.
            Assert.Equal(201, await ACCHandler.AddMemberToProject(token, project, email, region));
            Assert.Equal(409, await ACCHandler.AddMemberToProject(token, project, email, region));

            Assert.Equal(200, await ACCHandler.SetAccessLevelToFolder(token, project, folder, email, region, "VIEW", false));
            // Once the member has a level, a different level with false as the last argument gives
            // 409. With true it gives 200, and afterwards only EDIT is read back.
            Assert.Equal(409, await ACCHandler.SetAccessLevelToFolder(token, project, folder, email, region, "EDIT", false));
            Assert.Equal(200, await ACCHandler.SetAccessLevelToFolder(token, project, folder, email, region, "EDIT", true));
            var (labels, userType) = await ACCHandler.GetAccessLevelsToFolder(token, project, folder, email);
            Assert.Equal(new[] { "EDIT" }, labels);
            Assert.Equal("PROJECT_USER", userType);
            // An address with no levels gives an empty list, not an error.
            Assert.Empty((await ACCHandler.GetAccessLevelsToFolder(token, project, folder, "nobody@example.com")).permissionLabels);
        }

        [Fact]
        public async Task AdminCheck_TrueForTheAdministratorsProjectOnly()
        {
            string token = await SignIn();
            var hub = (await ACCHandler.GetHubs(token)).Single();
            var projects = await ACCHandler.GetProjects(token, hub.Id);
            // Drops the first two characters of the project id, which is the form
            // IsUserProjectAdminByAccessLevel is given here.
            string Plain(string name) => projects.Single(p => p.Name == name).Id.Substring(2);
            Assert.True(await ACCHandler.IsUserProjectAdminByAccessLevel(token, Plain("Project A")));
            Assert.False(await ACCHandler.IsUserProjectAdminByAccessLevel(token, Plain("Project B")));
        }

        [Fact]
        public async Task ExpiredToken_IsRefused_UntilRefreshed()
        {
            string good = await SignIn();
            var (project, _, region) = await ProjectA(good);
            string folder = await Folder(good, "Plans");
            // A lifetime of 0 seconds makes the next Login hand out a token that has already
            // expired. The variable is cleared straight after, so later sign-ins get normal
            // tokens.
            Environment.SetEnvironmentVariable("ACC_TOKEN_SECONDS", "0");
            (string expired, string refresh, long _) = await ACCHandler.Login();
            Environment.SetEnvironmentVariable("ACC_TOKEN_SECONDS", null);

            var ex = await Assert.ThrowsAsync<DataManagementApiException>(() => ACCHandler.GetHubs(expired));
            Assert.Equal(HttpStatusCode.Unauthorized, ex.HttpResponseMessage.StatusCode);
            // Each call reports the expired token in its own way: UploadFile throws,
            // AddMemberToProject returns 401, GetAccessLevelsToFolder returns an empty list, and
            // the admin check throws HttpRequestException.
            Assert.Throws<DataManagementApiException>(() => ACCHandler.UploadFile(expired, project, folder, Write("late.txt", "late")));
            Assert.Equal(401, await ACCHandler.AddMemberToProject(expired, project, "late@example.com", region));
            Assert.Empty((await ACCHandler.GetAccessLevelsToFolder(expired, project, folder, "user@example.com")).permissionLabels);
            await Assert.ThrowsAsync<HttpRequestException>(() => ACCHandler.IsUserProjectAdminByAccessLevel(expired, project));

            // The refresh token from the expired sign-in still works and yields a usable access
            // token.
            Assert.Single(await ACCHandler.GetHubs((await ACCHandler.Refresh(refresh)).accessToken));
        }
    }
}
