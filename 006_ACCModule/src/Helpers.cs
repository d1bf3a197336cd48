using Autodesk.DataManagement;
using Autodesk.DataManagement.Model;
using Autodesk.Oss;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace ACCModule
{
    /// <summary>
    /// The steps of an upload, run synchronously: reserve storage in the folder, upload the file's bytes to it,
    /// then make it the first version of a new item or a new version of the item of that name.
    /// </summary>
    public static class Helpers
    {
        public static Storage CreateStorage(DataManagementClient dm, string AccessToken, string projectId, string fileName, string folderId)
            => dm.CreateStorageAsync(projectId, fileName, folderId, AccessToken).GetAwaiter().GetResult();

        /// <summary>Throws OperationCanceledException when the token is cancelled.</summary>
        public static void ReadAndUploadFile(OssClient oss, string AccessToken, string filePath, string bucketKey, string objectKey, CancellationToken token)
        {
            using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            oss.UploadObjectAsync(bucketKey, objectKey, stream, token, AccessToken).GetAwaiter().GetResult();
        }

        /// <summary>Throws DataManagementApiException (409 Conflict) when the folder already holds a file of that name.</summary>
        public static void CreateNewItem(DataManagementClient dm, string AccessToken, string projectId, string fileName, string folderId, Storage storageResponse)
            => dm.CreateItemAsync(projectId, folderId, fileName, storageResponse.Data.Id, AccessToken).GetAwaiter().GetResult();

        /// <summary>The id of the item (file) named fileName in the folder.</summary>
        public static string GetItemId(DataManagementClient dm, string AccessToken, string projectId, string folderId, string fileName)
        {
            FolderContents contents = dm.GetFolderContentsAsync(projectId, folderId, null, null, null, null, null, 0, 200, false, AccessToken)
                .GetAwaiter().GetResult();
            ItemData item = contents.Data.OfType<ItemData>().FirstOrDefault(i => i.Attributes?.DisplayName == fileName);
            return item?.Id ?? throw new InvalidOperationException($"No file named '{fileName}' in the folder.");
        }

        public static void CreateNewVersion(DataManagementClient dm, string AccessToken, string projectId, string fileName, Storage storageResponse, string itemId)
            => dm.CreateVersionAsync(projectId, itemId, fileName, storageResponse.Data.Id, AccessToken).GetAwaiter().GetResult();
    }
}
