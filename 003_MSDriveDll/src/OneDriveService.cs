/*
 * Wraps the OneDrive SDK for a desktop client confined to the app's own folder. It covers
 * Microsoft-account sign-in with cached tokens, listing ".pro" files in the app root, and
 * downloading, chunked uploading and deleting by item id. The constructor creates one auth
 * provider and one client, and every method shares them; sign-in or a cache restore must succeed
 * before drive calls can authenticate. Download failures come back as empty strings, while
 * listing, upload and delete let exceptions propagate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.OneDrive.Sdk;
using Microsoft.OneDrive.Sdk.Authentication;
using System.IO;
using System;
using System.Net.Http;
using System.Threading;
using Microsoft.OneDrive.Sdk.Helpers;

namespace MSDriveDll
{
    public class OneDriveService
    {
        private OneDriveClient _oneDriveClient;
        private MsaAuthenticationProvider _authenticationProvider;

        public OneDriveService()
        {
            // "onedrive.appfolder" limits access to the app folder, and "wl.offline_access" allows
            // the session to be restored later from the credential vault's token cache.
            _authenticationProvider = new MsaAuthenticationProvider(
                "YOUR_CLIENT_ID",
                "https://login.live.com/oauth20_desktop.srf",
                new[] { "onedrive.appfolder", "wl.offline_access" },
                new CredentialVault("YOUR_CLIENT_ID"));

            _oneDriveClient = new OneDriveClient(_authenticationProvider, null);
        }

        /// <summary>
        /// Uses a cached session if one exists and otherwise prompts the user; it returns null on
        /// failure, so callers test for null rather than the text.
        /// </summary>
        public async Task<string> SignInAsync()
        {
            await _authenticationProvider.RestoreMostRecentFromCacheOrAuthenticateUserAsync();
            if (!_authenticationProvider.IsAuthenticated)
                return null;
            else
                return "Signed in";
        }

        public async Task<List<CloudFile>> GetUploadedProjects()
        {
            var cloudFiles = new List<CloudFile>();

           
            var uploadedFilesPage = await _oneDriveClient.Drive.Special.AppRoot.Children.Request().GetAsync();
            // Each page is filtered separately, and NextPageRequest is followed until it is null,
            // so items on every page are gathered.
            if (uploadedFilesPage != null && uploadedFilesPage.Count > 0)
            {
               
                // Add items from current page
                cloudFiles.AddRange(ProcessCurrentPage(uploadedFilesPage.CurrentPage));
                
                // Iterate over next pages
                while (uploadedFilesPage.NextPageRequest != null)
                {
                    uploadedFilesPage = await uploadedFilesPage.NextPageRequest.GetAsync();
                    var toognverd = ProcessCurrentPage(uploadedFilesPage.CurrentPage);
                    cloudFiles.AddRange(toognverd);
                }
            }
            
            return cloudFiles;
        }

        public async Task<String> DownloadFile(String fileId, CancellationToken cancellationToken, string filePath)
        {
            try
            {
                // ResponseContentRead buffers the whole body before returning, so Length can be
                // read; an empty or missing body returns "" without creating the local file.
                Stream fileContent = await _oneDriveClient.Drive.Items[fileId].Content.Request()
                    .GetAsync(cancellationToken, HttpCompletionOption.ResponseContentRead);
                if (fileContent == null || fileContent.Length < 1)
                    return "";

                // FileMode.Create overwrites any existing file at filePath.
                using (FileStream outputFileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    fileContent.CopyTo(outputFileStream);
                    fileContent.Close();
                }

                return filePath;
            }
            catch (ServiceException)
            {
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The bytes come from filePath, but the OneDrive name comes from originalFilePath, so a
        /// temporary copy uploads under the original name.
        /// </summary>
        public async Task<bool> UploadFile(string filePath, string originalFilePath)
        {
            var fileNameWithExtension = Path.GetFileName(originalFilePath);

            // The name is URI-escaped, e.g. "my plan.pro" becomes "my%20plan.pro".
            var description = new ChunkedUploadSessionDescriptor() { Name = Uri.EscapeUriString(Path.GetFileName(fileNameWithExtension)) };
            var uploadSession = await _oneDriveClient
                .Drive
                .Special.AppRoot.ItemWithPath("/" + fileNameWithExtension)
                .CreateSession(description)
                .Request()
                .PostAsync();
            
            using (System.IO.Stream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
            {
                if (stream != null)
                {
                    // Sends the stream in pieces into the session; success requires a returned
                    // item with a non-empty Id.
                    var uploadProvider = new ChunkedUploadProvider(uploadSession, _oneDriveClient, stream);
                    var uploadedItem = await uploadProvider.UploadAsync();

                    return uploadedItem != null && !string.IsNullOrEmpty(uploadedItem.Id);
                }
                    
            }

            return false;
        }

        /// <summary>
        /// Returns true once the delete completes; service errors surface as exceptions, not false.
        /// </summary>
        public async Task<bool> DeleteFile(String fileId)
        {
            await _oneDriveClient.Drive.Items[fileId].Request().DeleteAsync();
            return true;
        }

        /// <summary>
        /// Signs out only when a cached session can be restored.
        /// </summary>
        public async Task SignOut()
        {
            if (await _authenticationProvider.RestoreMostRecentFromCacheAsync().ConfigureAwait(false))
                await _authenticationProvider.SignOutAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Checks the token cache without prompting the user.
        /// </summary>
        public async Task<bool> IsUserSignedIn()
        {
            return await _authenticationProvider.RestoreMostRecentFromCacheAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The comparison is case-sensitive, so "Plan.pro" becomes "Plan" while "Plan.PRO" and
        /// folders are dropped. A missing modification time falls back to local now, and a missing
        /// size falls back to 0.
        /// </summary>
        private List<CloudFile> ProcessCurrentPage(IList<Item> items)
        {
            return items.Where(x => Path.GetExtension(x.Name) == ".pro")
                .Select(y => new CloudFile
                {
                    FileNameWithExtension = y.Name,
                    FileNameWithoutExtension = Path.GetFileNameWithoutExtension(y.Name),
                    Id = y.Id,
                    ModificationDate = y.LastModifiedDateTime == null ? DateTime.Now : y.LastModifiedDateTime.Value.DateTime,
                    RevisionList = new List<CloudRevisionFile>(),
                    SizeInBytes = y.Size == null ? 0 : (long)y.Size
                }).ToList<CloudFile>();
        }
    }
}
