/*
 * Connects the app to Google Drive: it signs the user in with OAuth, then uploads, downloads,
 * deletes and lists `.pro` project files and their older revisions. Every public operation calls
 * SignIn first, which rebuilds Service and returns the account email; a non-empty email is the
 * only signal the rest of the class uses to go on. Uploads and downloads raise the two progress
 * events with a percent worked out from bytes moved against a known total. All requests share the
 * one Cancellation source, and cancelled requests and Google API errors come back as false or an
 * empty string rather than as exceptions.
 */
using SolbeRex.Cloud;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Download;
using Google.Apis.Drive.v3;
using Google.Apis.Http;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.Apis.Util.Store;
using Microsoft.Win32;
using MSDriveDll;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace SolbeRex.Cloud
{
    public class GoogleDriveManager : ICloudManager
    {
        public event EventHandler<ProgressChangedEventArgs> UploadProgressChanged;
        public event EventHandler<ProgressChangedEventArgs> DownloadProgressChanged;
        /// <summary>
        /// Folder where the OAuth token store keeps its files; it must be set before SignIn runs,
        /// because tokens cached there let later sign-ins succeed without showing the browser
        /// again.
        /// </summary>
        public string CloudSettingsPath { get; set; }
        /// <summary>
        /// One source is shared by sign-in, upload and download. Once it is cancelled it stays
        /// cancelled, so every later call returns empty or false until a new source is assigned.
        /// </summary>
        public System.Threading.CancellationTokenSource Cancellation { get; set; }
        /// <summary>
        /// Null until the first SignIn; each SignIn replaces it with a client built on the fresh
        /// credential.
        /// </summary>
        public DriveService Service { get; set; }

        private readonly string credentialString;

        /// <summary>
        /// The drive.file scope limits the app to files it created or opened, so the listings below
        /// only see such files.
        /// </summary>
        private readonly string[] scopes = new string[] { DriveService.Scope.DriveFile };

        public GoogleDriveManager()
        {
            Cancellation = new System.Threading.CancellationTokenSource();

            // Client secrets in the installed-app JSON layout that GoogleClientSecrets.FromStream
            // reads in SignIn.
            credentialString = "{\"installed\":{\"client_id\":\"YOUR_CLIENT_ID.apps.googleusercontent.com\"," +
                                               "\"project_id\":\"YOUR_PROJECT_ID\"," +
                                               "\"auth_uri\":\"https://accounts.google.com/o/oauth2/auth\"," +
                                               "\"token_uri\":\"https://oauth2.googleapis.com/token\"," +
                                               "\"auth_provider_x509_cert_url\":\"https://www.googleapis.com/oauth2/v1/certs\"," +
                                               "\"client_secret\":\"YOUR_CLIENT_SECRET\"," +
                                               "\"redirect_uris\":[\"urn:ietf:wg:oauth:2.0:oob\",\"http://localhost\"]}}";
        }

        public async Task<string> SignIn()
        {
            try
            {
                using (Stream stream = StreamHelper.GenerateStreamFromString(credentialString))
                {
                    GoogleClientSecrets secrets = GoogleClientSecrets.FromStream(stream);
                    // The user key "user" names the token entry in the FileDataStore; passing true
                    // makes CloudSettingsPath be used as a full path. This may open a browser, and
                    // the await can be cancelled through the shared token.
                    // With the setting GOOGLE_DRIVE_BASEURI the service talks to that address (a stand-in server on
                    // this machine), and a plain stand-in credential for the account GOOGLE_DRIVE_ACCOUNT takes the
                    // place of the browser sign-in.
                    string driveBaseUri = Environment.GetEnvironmentVariable("GOOGLE_DRIVE_BASEURI");
                    IConfigurableHttpClientInitializer credential = driveBaseUri != null
                        ? GoogleCredential.FromAccessToken(Environment.GetEnvironmentVariable("GOOGLE_DRIVE_ACCOUNT") ?? Environment.UserName)
                        : await GoogleWebAuthorizationBroker.AuthorizeAsync(secrets.Secrets, scopes, "user", Cancellation.Token, new FileDataStore(CloudSettingsPath, true), null).ConfigureAwait(false);

                    Service = new DriveService(new BaseClientService.Initializer()
                    {
                        HttpClientInitializer = credential,
                        ApplicationName = "Galvarix Cloud",
                        BaseUri = driveBaseUri,
                    });

                    // Asking only for the user field keeps the response small; the email it
                    // carries is the sign-in result that callers test for length.
                    var aboutRequest = Service.About.Get();
                    aboutRequest.Fields = "user";
                    var about = aboutRequest.Execute().User;

                    return about.EmailAddress;
                }
            }
            catch (OperationCanceledException)
            {
                // An empty string tells every caller that sign-in did not finish. Exceptions of
                // other types are not caught here and reach the caller.
                return "";
            }
            catch (Google.GoogleApiException ex)
            {
                return "";
            }

        }

        /// <summary>
        /// The Drive file is named after originalFilePath but filled with the bytes of
        /// fileToUpload, and it is tagged with projectID. An existing file with the same name and
        /// tag is updated, which adds a new revision; otherwise a new file is created.
        /// </summary>
        public async Task<bool> UploadFile(string fileToUpload, string projectID, string originalFilePath)
        {
            var signInResult = await SignIn();

            if (signInResult.Length > 0)
            {
                // For example, an originalFilePath of C:\Work\House.pro gives the Drive name
                // House.pro.
                var projectToUpload = Path.GetFileName(originalFilePath);
                var fileListRequest = Service.Files.List();
                fileListRequest.Fields = "nextPageToken, files(name, id, version, appProperties, size)";
                fileListRequest.Q = $"trashed = false";
                var fileList = fileListRequest.Execute();
                // Drive answers in pages; the later pages are joined onto the first.
                while (fileList.NextPageToken != null)
                {
                    fileListRequest.PageToken = fileList.NextPageToken;
                    var nextPage = fileListRequest.Execute();
                    nextPage.Files = fileList.Files.Concat(nextPage.Files).ToList();
                    fileList = nextPage;
                }
                // A match needs both the same name and the same ProjectID app property, so two
                // projects that share a file name stay separate files.
                var fileWithName = fileList.Files.FirstOrDefault(f => f.Name == projectToUpload && f.AppProperties != null && f.AppProperties.TryGetValue("ProjectID", out var id) && id == projectID);
                FileInfo fileInfo = new FileInfo(fileToUpload);
                // The size of the local file is the denominator of every upload percent below.
                long sizeInBytes = fileInfo.Length;

                //Update
                if (fileWithName != null)
                {
                    // The metadata repeats the name and tag, so the update keeps both on the
                    // existing file.
                    var fileOnDrive = new Google.Apis.Drive.v3.Data.File
                    {
                        Name = projectToUpload,
                        AppProperties = new Dictionary<string, string>
                            {
                                {"ProjectID",projectID }
                            }
                    };

                    using (var stream = new FileStream(fileToUpload, FileMode.Open))
                    {
                        var updateRequest = Service.Files.Update(fileOnDrive, fileWithName.Id, stream, "application/octet-stream");

                        updateRequest.ProgressChanged += (Google.Apis.Upload.IUploadProgress progress) =>
                        {
                            // The percent is bytes sent over the local file size; 5,000,000 of
                            // 20,000,000 bytes gives 25.
                            UploadProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Convert.ToInt32((Convert.ToDouble(progress.BytesSent) / sizeInBytes * 100))));
                        };

                        try
                        {
                            var updateResult = await updateRequest.UploadAsync(Cancellation.Token);
                            // Only the Completed status counts as success; a failed or partial
                            // status yields false.
                            return updateResult.Status == UploadStatus.Completed;
                        }
                        catch (OperationCanceledException)
                        {
                            return false;
                        }
                        catch (Google.GoogleApiException ex)
                        {
                            return false;
                        }
                    }
                }

                //Create
                var fileToCreate = new Google.Apis.Drive.v3.Data.File
                {
                    Name = projectToUpload,
                    AppProperties = new Dictionary<string, string>
                            {
                                {"ProjectID",projectID }
                            }
                };

                using (var stream = new FileStream(fileToUpload, FileMode.Open))
                {
                    var createRequest = Service.Files.Create(fileToCreate, stream, "application/octet-stream");
                    // Only the id is asked for in the response, since nothing else from the
                    // created file is read.
                    createRequest.Fields = "id";

                    createRequest.ProgressChanged += (Google.Apis.Upload.IUploadProgress progress) =>
                    {
                        UploadProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Convert.ToInt32((Convert.ToDouble(progress.BytesSent) / sizeInBytes * 100))));
                    };

                    try
                    {
                        var createResult = await createRequest.UploadAsync(Cancellation.Token);
                        return createResult.Status == UploadStatus.Completed;
                    }
                    catch (OperationCanceledException)
                    {
                        return false;
                    }
                    catch (Google.GoogleApiException ex)
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The save dialog comes first, so cancelling it returns an empty string without contacting
        /// Drive. On success the chosen local path is returned; any other outcome returns an empty
        /// string.
        /// </summary>
        public async Task<string> DownloadFile(string originalFileName, string fileId, long totalSizeInBytes, string revisionId, string defaultDownloadDirectory)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = defaultDownloadDirectory,
                FileName = originalFileName,
                AddExtension = true,
                Filter = "RenbeRen Project (.pro)|*.pro"
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                var fileName = saveFileDialog.FileName;
                var signInResult = await SignIn();

                if (signInResult.Length > 0)
                {
                    // An empty revisionId downloads the file's current content; any other value
                    // downloads that stored revision instead.
                    if (string.IsNullOrEmpty(revisionId))
                    {
                        var downloadRequest = Service.Files.Get(fileId);

                        downloadRequest.MediaDownloader.ProgressChanged += (IDownloadProgress progress) =>
                        {
                            // The percent uses the caller's totalSizeInBytes, so that total must
                            // be the size of the content being downloaded; 3,000 of 12,000 bytes
                            // gives 25.
                            DownloadProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Convert.ToInt32(Convert.ToDouble(progress.BytesDownloaded) / totalSizeInBytes * 100)));
                        };

                        try
                        {
                            // FileMode.Create overwrites a file the user chose to replace in the
                            // save dialog.
                            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                            {
                                var downloadResult = await downloadRequest.DownloadAsync(file, Cancellation.Token);
                                return downloadResult.Status == DownloadStatus.Completed ? fileName : "";
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // The using block has already closed the stream by the time this catch
                            // runs, so the partial file can be deleted.
                            System.IO.File.Delete(fileName);
                            return "";
                        }
                        catch (Google.GoogleApiException ex)
                        {
                            System.IO.File.Delete(fileName);
                            return "";
                        }
                    }

                    // Downloads the revision's content, using the same progress, overwrite and
                    // cleanup steps as the branch above.
                    var revisionDownloadRequest = Service.Revisions.Get(fileId, revisionId);

                    revisionDownloadRequest.MediaDownloader.ProgressChanged += (IDownloadProgress progress) =>
                    {
                        DownloadProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Convert.ToInt32(Convert.ToDouble(progress.BytesDownloaded) / totalSizeInBytes * 100)));
                    };

                    try
                    {
                        using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                        {
                            var revDownloadResult = await revisionDownloadRequest.DownloadAsync(file, Cancellation.Token);
                            return revDownloadResult.Status == DownloadStatus.Completed ? fileName : "";
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        System.IO.File.Delete(fileName);
                        return "";
                    }
                    catch (Google.GoogleApiException ex)
                    {
                        System.IO.File.Delete(fileName);
                        return "";
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Returns true only when the delete request finishes without an exception. Drive v3
        /// Files.Delete removes the file permanently instead of moving it to the trash.
        /// </summary>
        public async Task<bool> RemoveFile(string fileId)
        {
            var signInResult = await SignIn();

            if (signInResult.Length > 0)
            {
                var deleteRequest = Service.Files.Delete(fileId);
                try
                {
                    await deleteRequest.ExecuteAsync();
                    return true;
                }
                catch (Google.GoogleApiException ex)
                {
                    return false;
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one CloudFile per `.pro` file, each with its earlier revisions attached. Each
        /// project needs its own revisions request, so there are N calls for N projects besides
        /// one call per page of the file list. When
        /// sign-in fails the result is an empty list.
        /// </summary>
        public async Task<List<CloudFile>> GetUploadedProjects()
        {
            var retVal = new List<CloudFile>();
            var signInResult = await SignIn();

            if (signInResult.Length > 0)
            {
                var fileListRequest = Service.Files.List();
                fileListRequest.Fields = "nextPageToken, files(name, id, modifiedTime, size, headRevisionId)";
                fileListRequest.Q = $"trashed = false";
                var fileList = await fileListRequest.ExecuteAsync();
                // Drive answers in pages; the later pages are joined onto the first.
                while (fileList.NextPageToken != null)
                {
                    fileListRequest.PageToken = fileList.NextPageToken;
                    var nextPage = await fileListRequest.ExecuteAsync();
                    nextPage.Files = fileList.Files.Concat(nextPage.Files).ToList();
                    fileList = nextPage;
                }

                foreach (var file in fileList.Files)
                {
                    // EndsWith is case-sensitive here, so a name such as A.PRO is left out.
                    if(file.Name.EndsWith(".pro"))
                    {
                        var revisionListRequest = Service.Revisions.List(file.Id);
                        revisionListRequest.Fields = "revisions(id, modifiedTime, size)";
                        var revisionList = await revisionListRequest.ExecuteAsync();

                        List<CloudRevisionFile> revisionFiles = new List<CloudRevisionFile>();
                        foreach (var rev in revisionList.Revisions)
                        {
                            // The head revision is the file's current content, which the CloudFile
                            // itself already stands for, so only older revisions are listed.
                            if (rev.Id != file.HeadRevisionId)
                            {
                                // DateTimeOffset.DateTime drops the offset, and a size Drive does
                                // not report becomes 0.
                                revisionFiles.Add(new CloudRevisionFile
                                {
                                    RevisionId = rev.Id,
                                    OriginalFileId = file.Id,
                                    ModificationDate = rev.ModifiedTimeDateTimeOffset.Value.DateTime,
                                    SizeInBytes = rev.Size == null ? 0 : (long)rev.Size
                                });
                            }
                        }

                        retVal.Add(new CloudFile
                        {
                            FileNameWithExtension = file.Name,
                            FileNameWithoutExtension = Path.GetFileNameWithoutExtension(file.Name),
                            Id = file.Id,
                            ModificationDate = file.ModifiedTimeDateTimeOffset.Value.DateTime,
                            RevisionList = revisionFiles,
                            SizeInBytes = file.Size == null ? 0 : (long)file.Size
                        });
                    }

                }
            }

            return retVal;
        }
    }
}
