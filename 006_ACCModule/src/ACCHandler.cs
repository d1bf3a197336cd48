/*
 * Wraps Autodesk Platform Services calls for a desktop app: a PKCE browser sign-in through a local
 * HTTP listener, token refresh and revoke, hub, project, folder and version listings, file upload
 * and download through Data Management storage and OSS, and project membership and Docs folder
 * permissions. Every public method builds its own SDKManager and clients, so the only state shared
 * between calls is the static _cts, which Login, UploadFile and the two download methods create
 * and Cancel signals. Hub ids from GetHubs feed GetProjects and GetTopFolders, whose project and
 * folder ids then feed the folder, file and permission methods. The Admin and permission methods
 * strip a leading "b." from the project id themselves.
 */
using Autodesk.Authentication;
using Autodesk.Authentication.Model;
using Autodesk.Construction.AccountAdmin;
using Autodesk.Construction.AccountAdmin.Model;
using Autodesk.DataManagement;
using Autodesk.DataManagement.Model;
using Autodesk.Oss;
using Autodesk.Oss.Model;
using Autodesk.SDKManager;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace ACCModule
{
    public static class ACCHandler
    {
        /// <summary>
        /// Sent unchanged in the authorize URL, the code exchange, the refresh and the revoke call,
        /// so every token this class returns belongs to this one client id.
        /// </summary>
        static string ClientId = "YOUR_CLIENT_ID";

        /// <summary>
        /// Used both as the HttpListener prefix and as the redirect URI in the authorize and token
        /// requests, so the two must stay identical; HttpListener also requires the trailing slash.
        /// </summary>
        private const string Redirect_URI = "http://localhost:8080/";

        // The service's address: the setting ACC_API_BASE (e.g. a stand-in on this machine), else the cloud's own.
        private static string ApiBase => (Environment.GetEnvironmentVariable("ACC_API_BASE") ?? "https://developer.api.autodesk.com").TrimEnd('/');

        /// <summary>
        /// Turns standard Base64 into unpadded base64url by dropping '=' and mapping '+' to '-' and
        /// '/' to '_'. For example, 64 bytes give 88 Base64 characters ending in "==", so 86
        /// remain; a 32-byte SHA-256 hash gives 44 characters with one '=', so 43 remain.
        /// </summary>
        private static string Base64Url(byte[] input) =>
            Convert.ToBase64String(input).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>
        /// Read-only hub snapshot handed to callers; Id is what GetProjects and GetTopFolders take
        /// as hubId.
        /// </summary>
        public class HubInfo
        {
            public string Id { get; }
            public string Name { get; }
            public int Region { get; }           // mapped from hub.attributes.region
            public HubInfo(string id, string name, int region)
            {
                Id = id; Name = name; Region = region;
            }
        }
        /// <summary>
        /// One token source is shared by Login, UploadFile and both downloads. Each of them
        /// replaces it when it starts, so Cancel always hits the most recently started operation.
        /// Upload and download dispose it and set it to null when they finish; Login leaves it in
        /// place.
        /// </summary>
        private static CancellationTokenSource _cts;

        /// <summary>
        /// Does nothing when no operation has set _cts, or after an upload or download has cleared
        /// it.
        /// </summary>
        public static void Cancel()
        {
            if (_cts == null) return;
            _cts.Cancel();
        }

        /// <summary>
        /// Opens the system browser at the authorize URL, waits on localhost for the redirect that
        /// carries the code, and exchanges the code plus the PKCE verifier for tokens. It then
        /// refreshes once and returns the refreshed token triple. Cancel during the wait stops the
        /// listener and rethrows OperationCanceledException.
        /// </summary>
        public static async Task<(string accessToken, string refreshToken, long expiresAtMs)> Login()
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();
            var auth = new AuthenticationClient(sdk);

            // 64 random bytes encode to an 86-character verifier, which falls inside the 43 to 128
            // characters PKCE allows.
            string codeVerifier = Base64Url(RandomNumberGenerator.GetBytes(64));
            // The S256 challenge is the base64url of SHA-256 over the verifier's ASCII bytes. The
            // verifier is sent only later, in the token exchange, where the server matches it
            // against this challenge.
            string codeChallenge = Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(codeVerifier)));

            HttpListener listener = new HttpListener();
            // Created before the wait begins, so that Cancel can end a sign-in the user never
            // finishes in the browser.
            _cts = new CancellationTokenSource();
            listener.Prefixes.Add(Redirect_URI);
            // The listener must be running before the browser opens, or the redirect could arrive
            // with nothing listening.
            listener.Start();

            // The authorize URL carries the client id, the redirect URI, six scopes, the challenge
            // and the "S256" method. UseShellExecute opens it in the default browser rather than
            // running it as a program.
            var psi = new ProcessStartInfo(
                auth.Authorize(ClientId, ResponseType.Code, Redirect_URI, new List<Scopes>()
                { Scopes.AccountWrite, Scopes.OpenId, Scopes.DataRead, Scopes.DataSearch, Scopes.DataCreate, Scopes.BucketUpdate }, null, null, null, null, null, codeChallenge, "S256")
            ) { UseShellExecute = true };

            Process.Start(psi);

            HttpListenerContext ctx;
            // WaitAsync abandons only the await on a cancel; stopping the listener here releases
            // the port before the exception goes up.
            try { ctx = await listener.GetContextAsync().WaitAsync(_cts.Token); }
            catch (OperationCanceledException) { listener.Stop(); throw; }

            // The query has no "code" value when the redirect reports an error, for example after
            // the user declines consent.
            string code = ctx.Request.QueryString["code"];
            if (code == null) { ctx.Response.Close(); listener.Stop(); throw new Exception("No code returned."); }

            // The browser gets its page before the listener stops, so the response is not cut off.
            await WriteResponse(ctx.Response);
            listener.Stop();
            // The code is exchanged for tokens. The same Redirect_URI and the verifier behind the
            // earlier challenge are passed, because the token endpoint checks both.
            var accessTokenThreeLegged = await auth.GetThreeLeggedTokenAsync(ClientId, code, Redirect_URI, null, codeVerifier, true);

            var refreshAccessToken = await auth.RefreshTokenAsync(accessTokenThreeLegged.RefreshToken, ClientId, null, null, true);

            // ExpiresAt falls back to 0 when the response omits it.
            return (refreshAccessToken.AccessToken, refreshAccessToken.RefreshToken, refreshAccessToken.ExpiresAt.GetValueOrDefault());
        }
        /// <summary>
        /// Drops a leading "b." so that a hub id such as "b.1234" becomes the account id "1234";
        /// any other id is returned as it is.
        /// </summary>
        private static string GetAccountId(string hubId)
        {
            if (hubId.StartsWith("b."))
            {
                hubId = hubId.Remove(0, 2);
            }
            return hubId;
        }
        /// <summary>
        /// Reads the signed-in user's id from the user profile endpoint. A non-success status
        /// throws HttpRequestException, and a response without "userId" yields an empty string.
        /// </summary>
        private static async Task<string> GetUserId(string accessToken)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                HttpResponseMessage response = await client.GetAsync(ApiBase + "/userprofile/v1/users/@me");
                response.EnsureSuccessStatusCode();

                string json = await response.Content.ReadAsStringAsync();
                var obj = JObject.Parse(json);

                return obj["userId"]?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// Trades a refresh token for a new access token. The new refresh token is returned
        /// alongside it, so the caller can store both.
        /// </summary>
        public static async Task<(string accessToken, string refreshToken, long expiresAtMs)> Refresh(string refreshToken)
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();
            var auth = new AuthenticationClient(sdk);
            var refreshAccessToken = await auth.RefreshTokenAsync(refreshToken, ClientId, null, null, true);
            return (refreshAccessToken.AccessToken, refreshAccessToken.RefreshToken, refreshAccessToken.ExpiresAt.GetValueOrDefault());
        }

        /// <summary>
        /// Any error from revoking the access token is swallowed, so the browser logout page opens
        /// even when revocation fails.
        /// </summary>
        public static async Task Logout( string token)
        { 
            // Revoke access token
            SDKManager sdk = SdkManagerBuilder.Create().Build();
            var auth = new AuthenticationClient(sdk);
            try
            { 
               await auth.RevokeAsync(token, ClientId, null, TokenTypeHint.AccessToken, true); }
            catch (Exception) { /* ignore */ }

            // Also call SDK logout endpoint for the browser session
                var logoutUrl = auth.Logout();
            // Opens the SDK's logout URL in the default browser to end the web session there too.
            Process.Start(new ProcessStartInfo(logoutUrl) { UseShellExecute = true });
        }

        /// <summary>
        /// Writes a small HTML page to the redirect request. Its script tries to close the tab.
        /// </summary>
        private static async Task WriteResponse(HttpListenerResponse res)
        {
            res.StatusCode = 200;
            var html = @"<!doctype html><html><head><meta charset=""utf-8"">
                <title>Signed in</title></head>
                <body style='font-family:system-ui;margin:2rem'>
                <h2>Sign-in complete</h2>
                <p>You can close this window and return to the app.</p>
                <script>window.close && window.close();</script>
                </body></html>";
            // ContentLength64 is set to the UTF-8 byte count, not the string length, so that
            // non-ASCII text would still be framed correctly.
            var buf = Encoding.UTF8.GetBytes(html);
            res.StatusCode = 200; res.ContentType = "text/html; charset=utf-8"; res.ContentLength64 = buf.Length;
            await res.OutputStream.WriteAsync(buf, 0, buf.Length);
            // Close completes the response; without it the browser would keep waiting.
            res.Close();
        }

        /// <summary>
        /// Lists the hubs the token can see in a single request. The Region enum is converted to
        /// its number, and the admin methods later cast that number back to the Account Admin
        /// Region enum.
        /// </summary>
        public static async Task<List<HubInfo>> GetHubs(string AccessToken)
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();
            DataManagementClient client = new DataManagementClient(sdk);
            // Will contain HubData results in response.Data
            Hubs response = await client.GetHubsAsync(null, null, null, null, AccessToken);
            var list = new List<HubInfo>();
            foreach (var hub in response.Data)
                list.Add(new HubInfo(hub.Id, hub.Attributes.Name, (int)hub.Attributes.Region));

            return list;
        }

        public class ProjectInfo
        {
            public string Id { get; }
            public string Name { get; }                 // mapped from project.attributes.name
            public ProjectInfo(string id, string name)
            {
                Id = id; Name = name;
            }
        }

        /// <summary>
        /// A case-sensitive prefix test on the project name, used to hide these library projects
        /// from project lists.
        /// </summary>
        private static bool IsComponentLibraryProject(ProjectData p) =>
    p.Attributes.Name.StartsWith("Component Library Project");

        /// <summary>
        /// Returns the hub's projects, leaving out component library projects.
        /// </summary>
        public static async Task<List<ProjectInfo>> GetProjects(string AccessToken, string hubId)
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();
            DataManagementClient client = new DataManagementClient(sdk);

            // Will contain ProjectData results in response.Data
            Projects response = await client.GetHubProjectsAsync(
                hubId, null, null, null, 0, 200, AccessToken);
            var list = new List<ProjectInfo>();
            foreach (var project in response.Data)
                if (!IsComponentLibraryProject(project))
                    list.Add(new ProjectInfo(project.Id, project.Attributes.Name));

            return list;
        }

        /// <summary>
        /// Mutable folder row. A missing name, user or time is replaced by a placeholder text or by
        /// the local time at the moment of the call.
        /// </summary>
        public class FolderInfo
        {
            public string Id { get; set; }
            public string Name { get; set; }                 // mapped from folder.attributes.name
            public DateTime CreateTime { get; set; }
            public DateTime LastModifiedTime { get; set; }
            public string CreateUserName { get; set; }
            public FolderInfo(string id, string name, DateTime cTime, DateTime lmTime, string cuName)
            {
                Id = id; Name = name; CreateTime = cTime; LastModifiedTime = lmTime; CreateUserName = cuName;
            }
        }


        /// <summary>
        /// Lists a project's top-level folders. When the attributes are null, every field gets its
        /// placeholder.
        /// </summary>
        public static async Task<List<FolderInfo>> GetTopFolders(string AccessToken, string hubId, string projectId)
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();
            DataManagementClient client = new DataManagementClient(sdk);

            TopFolders response = await client.GetProjectTopFoldersAsync(hubId, projectId, null, false, false, AccessToken);
            var list = new List<FolderInfo>();
            foreach (var folder in response.Data)
            {
                var a = folder.Attributes;
               list.Add(new FolderInfo(
                     folder.Id,
                     a?.Name ?? "(unnamed folder)",
                     a?.CreateTime ?? DateTime.Now,
                     a?.LastModifiedTime ?? DateTime.Now,
                     a?.CreateUserName ?? "(unknown user)"
                 ));
            }

            return list;
        }

        /// <summary>
        /// Adds IsFolder so that one list can hold both subfolders (true) and files (false).
        /// </summary>
        public class FolderContentInfo: FolderInfo
        {
            public bool IsFolder { get; }
            public FolderContentInfo(string id, string name, DateTime cTime, DateTime lmTime, string cuName, bool bFolder) : base(id, name, cTime, lmTime, cuName)
            {
                IsFolder = bFolder;
                
            }
        }


            /// <summary>
            /// Lists one page of up to 200 entries in a folder, mapping each folder or item to a
            /// FolderContentInfo.
            /// </summary>
            public static async Task<List<FolderContentInfo>> GetFolderContents( string AccessToken, string projectId, string folderId)
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();

            DataManagementClient client = new DataManagementClient(sdk);

            FolderContents response = await client.GetFolderContentsAsync(
                projectId,
                folderId,
                null,
                null,
                null,
                null,
                null,
                0,
                200,
                false,
                AccessToken
            );

            var list = new List<FolderContentInfo>();

            foreach (var content in response.Data)
            {
                // The response mixes folder and item records. Any entry that is neither is
                // skipped. A folder falls back from Name to DisplayName before the placeholder,
                // while an item uses DisplayName only.
                if (content is FolderData folder)
                {
                    // Handle folder
                    list.Add(new FolderContentInfo(
                        folder.Id,
                        folder.Attributes?.Name ?? folder.Attributes?.DisplayName ?? "(unnamed folder)",
                        folder.Attributes?.CreateTime ?? DateTime.Now,
                        folder.Attributes?.LastModifiedTime ?? DateTime.Now,
                        folder.Attributes?.CreateUserName ?? "(unknown user)",  true
                    ));
                }
                else if (content is ItemData item)
                {
                    // Handle file/item
                    list.Add(new FolderContentInfo(
                        item.Id,
                        item.Attributes?.DisplayName ?? "(unnamed item)",
                        item.Attributes?.CreateTime ?? DateTime.Now,
                        item.Attributes?.LastModifiedTime ?? DateTime.Now,
                        item.Attributes?.CreateUserName ?? "(unknown user)",  false
                    ));
                }
            }

            return list;


        }




        /// <summary>
        /// Runs synchronously. It reserves a storage object in the target folder, uploads the local
        /// file's bytes into it, and then creates a new item. If an item with the same name already
        /// exists (409), it adds a version to that item instead. A cancelled upload returns before
        /// any item or version is created.
        /// </summary>
        public static  void UploadFile( string AccessToken, string projectId, string folderId, string filePath) 
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();

            DataManagementClient dmClient = new DataManagementClient(sdk);
            OssClient ossClient = new OssClient(sdk);

            string fileName = Path.GetFileName(filePath);

            Storage storageResponse = Helpers.CreateStorage(
    dm: dmClient,
    AccessToken: AccessToken,
    projectId: projectId,
    fileName: fileName,
    folderId: folderId);

            // A storage id has the shape "urn:adsk.objects:os.object:<bucket>/<key>". Part 3 after
            // splitting on ':' is "<bucket>/<key>", so
            // "urn:adsk.objects:os.object:wip.dm.prod/a.rvt" gives bucket "wip.dm.prod" and key
            // "a.rvt".
            string bucketKey = storageResponse.Data.Id.Split(':')[3].Split("/")[0];
            string fileNameOSS = storageResponse.Data.Id.Split(':')[3].Split("/")[1];

                bool cancelled = false;
                 // Set before the upload so that Cancel can interrupt it.
                 _cts = new CancellationTokenSource();
                try
                {
                   Helpers.ReadAndUploadFile(
                       oss: ossClient,
                       AccessToken: AccessToken,
                       filePath: filePath,
                       bucketKey: bucketKey,
                       objectKey: fileNameOSS,
                       token: _cts.Token);

                }
                catch (OperationCanceledException)
                {
                    cancelled = true;
                }
                finally
                {
                    // Cleared in finally so that a later Cancel does nothing instead of touching a
                    // disposed source.
                    _cts?.Dispose();
                    _cts = null;
                }

                if (cancelled)
                {
                    return; 
            }

                try
                {
                    // Creates the item whose first version points at the uploaded storage object.
                    Helpers.CreateNewItem(
                        dm: dmClient,
                        AccessToken: AccessToken,
                        projectId: projectId,
                        fileName: fileName,
                        folderId: folderId,
                        storageResponse: storageResponse);

                }


                catch (DataManagementApiException ex)
                {
                    // Conflict means the folder already has an item with this file name, so the
                    // upload becomes a new version of that item. Any other API error is rethrown.
                    if (ex.HttpResponseMessage.StatusCode == System.Net.HttpStatusCode.Conflict)
                    {
                        // Looks up the existing item by file name; the storage object just
                        // uploaded becomes its new version.
                        string itemId = Helpers.GetItemId(
                              dmClient, AccessToken, projectId, folderId, fileName);

                        Helpers.CreateNewVersion(
                                dm: dmClient,
                                AccessToken: AccessToken,
                                projectId: projectId,
                                fileName: fileName,
                                storageResponse: storageResponse,
                                itemId: itemId);
                    }
                    else
                    {
                        throw;
                    }


                }

            

                
        }

        /// <summary>
        /// Downloads the most recent version of a file (item) in an ACC project folder with a given filename.
        /// </summary>
        public static async Task DownloadFileLatestVersion(
            string AccessToken, string projectID, string folderId, string filename, string OUTPUT_PATH)
        {
            // Resolves the item by name, takes the first version listed, reads that version in
            // full to get its storage id, and streams the object from OSS into OUTPUT_PATH.
            SDKManager sdk = SdkManagerBuilder.Create().Build();

            var dm = new DataManagementClient(sdk);
            var oss = new OssClient(sdk);

            // ACC folders are Data Management folders; storage keys live on VERSIONS, not folders.
            // 1) Find the Item in the folder by name.
            string itemId = Helpers.GetItemId(dm, AccessToken, projectID, folderId, filename);

            // 2) Get versions for the item; take the first one
            var versions = await dm.GetItemVersionsAsync(
                projectID,
                itemId,
                null,
                null,
                null,
                null,
                0,
                200,
                AccessToken
            );

            // The first version listed is treated as the latest; version numbers are not compared.
            var latest = versions?.Data?.FirstOrDefault();
            if (latest == null)
                throw new InvalidOperationException("No versions found for the given item.");

            // 3) Get FULL version (must include the same projectId!)
            var fullVersion = await dm.GetVersionAsync(
                projectID,
                latest.Id,
                null,
                AccessToken
            );

            // 4) Extract storage URN from the version
            string storageUrn = fullVersion?.Data?.Relationships?.Storage?.Data?.Id;

            // A version without a storage relationship has no OSS object to download, so the
            // method stops here.
            if (string.IsNullOrWhiteSpace(storageUrn))
                throw new InvalidOperationException(
                    "Version does not expose relationships.storage (might be derived-only).");

            // The storage URN is split into bucket and key the same way as in UploadFile.
            string bucketKey = storageUrn.Split(':')[3].Split("/")[0];
            string fileNameOSS = storageUrn.Split(':')[3].Split("/")[1];

            // A fresh token source lets Cancel stop the download. Cancellation ends the method
            // without an exception.
            _cts = new CancellationTokenSource();
            try
            {
                // The "await using" declarations dispose in reverse order, so the file is closed
                // before the OSS stream.
                await using var objStream = await oss.DownloadObjectAsync(bucketKey, fileNameOSS, _cts.Token, "", null, AccessToken);
                // FileMode.Create overwrites any existing file. The 81920-byte buffer and async
                // I/O are used for the copy.
                await using var fs = new FileStream(OUTPUT_PATH, FileMode.Create, FileAccess.Write, FileShare.None, 81920, useAsync: true);
                await objStream.CopyToAsync(fs);
                await fs.FlushAsync();
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                _cts?.Dispose();
                _cts = null;
            }
           
        }

        /// <summary>
        /// Downloads the file version stored under the given storage URN.
        /// </summary>
        public static async Task DownloadFileByVersion(string AccessToken, string storageUrn, string OUTPUT_PATH)
        {
            // Downloads straight from a storage URN such as FileVersionEntry.StorageUrn, skipping
            // the item and version lookups. A URN with fewer than four ':'-separated parts, for
            // example the "unknown" placeholder, throws IndexOutOfRangeException while splitting.
            SDKManager sdk = SdkManagerBuilder.Create().Build();

            var dm = new DataManagementClient(sdk);
            var oss = new OssClient(sdk);

            string bucketKey = storageUrn.Split(':')[3].Split("/")[0];
            string fileNameOSS = storageUrn.Split(':')[3].Split("/")[1];

            // Cancellation is handled exactly as in DownloadFileLatestVersion.
            _cts = new CancellationTokenSource();
            try
            {
                await using var objStream = await oss.DownloadObjectAsync(bucketKey, fileNameOSS, _cts.Token, "", null, AccessToken);
                await using var fs = new FileStream(OUTPUT_PATH, FileMode.Create, FileAccess.Write, FileShare.None, 81920, useAsync: true);
                await objStream.CopyToAsync(fs);
                await fs.FlushAsync();
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                _cts?.Dispose();
                _cts = null;
            }
        }


        /// <summary>
        /// One row per item version. StorageUrn is the value DownloadFileByVersion takes.
        /// </summary>
        public class FileVersionEntry
        {
            public FileVersionEntry(string _VersionId, int _VersionNumber, string _Name, DateTime _CreateTime, DateTime _LastModifiedTime, string _CreateUserName, long _SizeBytes , string _StorageUrn)
            {
                VersionId = _VersionId;
                VersionNumber = _VersionNumber;
                Name = _Name;
                CreateTime = _CreateTime;
                LastModifiedTime = _LastModifiedTime;
                CreateUserName = _CreateUserName;
                SizeBytes = _SizeBytes;
                StorageUrn = _StorageUrn;
            }
            public string VersionId { get; set; }
            public int VersionNumber { get; set; }
            public string Name { get; set; }
            public DateTime CreateTime { get; set; }
            public DateTime LastModifiedTime { get; set; }
            public string CreateUserName { get; set; }
            public long SizeBytes { get; set; }
            public string StorageUrn { get; set; }
        }

        /// <summary>
        /// Returns one page of up to 200 versions for the named item, in the order the service
        /// lists them.
        /// </summary>
        public static async Task<List<FileVersionEntry>> GetFileVersions(string AccessToken, string projectID, string folderId, string filename)
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();

            var dm = new DataManagementClient(sdk);
            var oss = new OssClient(sdk);

            // ACC folders are Data Management folders; storage keys live on VERSIONS, not folders.
            // 1) Find the Item in the folder by name.
            string itemId = Helpers.GetItemId(dm, AccessToken, projectID, folderId, filename);

            // 2) Get versions for the item
            var versions = await dm.GetItemVersionsAsync(
                projectID,
                itemId,
                null,
                null,
                null,
                null,
                0,
                200,
                AccessToken
            );

            var list = new List<FileVersionEntry>();

            foreach (var v in versions.Data)
            {
                var name = v.Attributes?.DisplayName ?? v.Attributes?.Name ?? "(no name)";
                // Missing attributes become defaults: version 1, the current local time, size 0,
                // and a storage id of "unknown".
                var versionNumber = v.Attributes?.VersionNumber ?? 1;
                var createTime = v.Attributes?.CreateTime ?? DateTime.Now;
                var lastModified = v.Attributes?.LastModifiedTime ?? DateTime.Now;
                var createdUser = v.Attributes?.CreateUserName ?? "(unknown user)";
                var storageId = v.Relationships?.Storage?.Data?.Id;
                list.Add(new FileVersionEntry(
                        v.Id,
                        versionNumber,
                        name,
                        createTime,
                        lastModified,
                        createdUser,
                         v.Attributes?.StorageSize ?? 0,
                         storageId ?? "unknown"  
                    ));
            }
            return list;
        }

        /// <summary>
        /// Adds the email to the project with Docs "Member" access and returns a status number. It
        /// returns 201 on success, the API's status code on an Account Admin API error (401 when
        /// that code is absent), and -1 on any other exception.
        /// </summary>
        public static async Task<int> AddMemberToProject(string AccessToken, string projectID, string userEmail, int regionValue)
        {
            
            SDKManager sdk = SdkManagerBuilder.Create().Build();

            var dm = new DataManagementClient(sdk);
            var adminClient = new AdminClient(sdk);

          

            var body = new ProjectUserPayload
            {
                Email = userEmail,
                Products = new List<ProjectUserPayloadProducts>
                {
                    new ProjectUserPayloadProducts
                    {
                        Key = ProductKeys.Docs,
                        Access = ProductAccess.Member
                    }
                }
            };



            // The Account Admin API takes the project id without the "b." prefix, so "b.abc"
            // becomes "abc".
            if (projectID.StartsWith("b."))
                projectID = projectID.Remove(0, 2);

            try
            {
                
                await adminClient.AssignProjectUserAsync(
                    projectID,
                    body,
                    null,
                    (Autodesk.Construction.AccountAdmin.Model.Region)regionValue,
                    null,
                    AccessToken
                );
            }
            catch (Autodesk.Construction.AccountAdmin.ConstructionAccountAdminApiException ex)
            {
                return (int)ex.StatusCode.GetValueOrDefault(HttpStatusCode.Unauthorized);
            }
            catch (Exception)
            {
                return -1;
            }

            return 201;
        }
        /// <summary>
        /// Finds the project user by email to get their id, then POSTs one permission entry to the
        /// Docs folder permissions endpoint. The HTTP status is returned as a number and is not
        /// thrown on failure.
        /// </summary>
        public static async Task<int> SetAccessLevelToFolder(string AccessToken, string projectID, string folderID, string userEmail, int regionValue, string level, bool bUpdateExisting)
        {
        SDKManager sdk = SdkManagerBuilder.Create().Build();
            

            var adminClient = new AdminClient(sdk);

            if (projectID.StartsWith("b."))
                projectID = projectID.Remove(0, 2);

            var projectUsers = await adminClient.GetProjectUsersAsync(
                projectID,
                null,
                (Autodesk.Construction.AccountAdmin.Model.Region)regionValue,
                null,
                null,
                null,
                userEmail,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                AccessToken
            );
            // The email filter can return no users; in that case the method throws instead of
            // posting.
            if (projectUsers.Results.Count == 0)
                throw new InvalidOperationException($"User with email '{userEmail}' not found in project.");


            // When several users match, the first result is used.
            var user = projectUsers.Results.First();

            // bUpdateExisting picks the action suffix; true gives
            // ".../folders/{folderID}/permissions:batch-update" and false gives ":batch-create".
            string url =$"{ApiBase}/bim360/docs/v1/projects/{projectID}/folders/{folderID}/permissions:batch-{(bUpdateExisting ? "update" : "create")}";

            // The JSON is built by string interpolation and holds one USER subject with the single
            // action given in level.
            string payload = $@"[
                {{
                    ""subjectId"": ""{user.Id}"",
                    ""subjectType"": ""USER"",
                    ""actions"": [ ""{level}"" ]
                }}
            ]";

            using var http = new System.Net.Http.HttpClient();
            http.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AccessToken);

            using var content = new System.Net.Http.StringContent(
                payload, System.Text.Encoding.UTF8, "application/json");

            var resp = await http.PostAsync(url, content);

            return (int)resp.StatusCode;
        }

        /// <summary>
        /// Returns every direct and inherited action listed for the email on the folder, together
        /// with that entry's userType. When the request fails, it returns an empty list and an
        /// empty string.
        /// </summary>
        public static async Task<(List<string> permissionLabels, string accessLevel)> GetAccessLevelsToFolder(
    string AccessToken,
    string projectID,
    string folderID,
    string userEmail)
        {
            SDKManager sdk = SdkManagerBuilder.Create().Build();

            var adminClient = new AdminClient(sdk);

            List<string> accessLevelList = new List<string>();

            if (projectID.StartsWith("b."))
                projectID = projectID.Remove(0, 2);

            string url = $"{ApiBase}/bim360/docs/v1/projects/{projectID}/folders/{folderID}/permissions"; 

            using var http = new System.Net.Http.HttpClient();
            http.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AccessToken);

            var resp = await http.GetAsync(url);

            if (!resp.IsSuccessStatusCode)
                return (accessLevelList, "");

            string json = await resp.Content.ReadAsStringAsync();

            // The permissions response is a JSON array of subjects, each carrying its email,
            // actions and inheritActions.
            JArray items = JArray.Parse(json);

            string userType = "";

            foreach (var item in items)
            {
                var email = (string)item["email"];
                // Emails are compared without regard to case. If several entries match, all their
                // actions are collected and the last userType wins.
                if (string.Equals(email, userEmail, StringComparison.OrdinalIgnoreCase))
                {
                    JArray? actions = (JArray?)item["actions"];
                    JArray? inherintActions = (JArray?)item["inheritActions"];

                    var sUserType = (string?)item["userType"];
                    if (sUserType != null)
                        userType = sUserType.ToString();
                    
                    if (actions is not null)
                    {
                        foreach (var a in actions)
                            accessLevelList.Add(a.ToString());
                    }

                        // Inherited actions are appended after direct ones, so an action present
                        // in both lists appears twice.
                        if (inherintActions is not null)
                    {
                        foreach (var a in inherintActions)
                            accessLevelList.Add(a.ToString());

                    }
                }
            }

            return (accessLevelList, userType);

        }

        /// <summary>
        /// Returns true if the current user is an Administrator on the ACC Docs product
        /// by calling GET /construction/admin/v1/projects/{projectId}/users/{userId}.
        /// </summary>
        /// <param name="accessToken">3-legged OAuth token with project admin scope(s).</param>
        /// <param name="projectId">ACC/BIM360 project id (plain GUID, no b. / urn: prefix).</param>
        /// <returns>True if docs + Administrator, false otherwise.</returns>
        public static async Task<bool> IsUserProjectAdminByAccessLevel(string accessToken, string projectId)
        {
            // The user id comes from the profile endpoint, so the check always concerns the
            // token's owner.
            string UserId = await GetUserId(accessToken);
            var req = new HttpRequestMessage(HttpMethod.Get,$"{ApiBase}/construction/admin/v1/projects/{projectId}/users/{UserId}");
            req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            using var http = new HttpClient();
            using var res = await http.SendAsync(req);
            // A non-success status throws HttpRequestException rather than returning false.
            res.EnsureSuccessStatusCode();

            dynamic json = JToken.Parse(await res.Content.ReadAsStringAsync());

            // Array of { key, access }
            foreach (var p in json.products)
            {
                var key = ((string?)p.key ?? "").ToLowerInvariant(); // "docs"
                var access = ((string?)p.access ?? "").ToLowerInvariant(); // "administrator"
                // Matches when the product key is "docs" and the access value contains
                // "administrator", ignoring case.
                if (key == "docs" && access.Contains("administrator")) return true;
            }

            return false;

        }
    }
}
