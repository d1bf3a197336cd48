/*
 * Wraps the OneDriveService helper behind ICloudManager, so the dialogs can use OneDrive the same
 * way they use Google Drive. Every operation first calls SignIn and stops with false, an empty
 * string or an empty list when no account comes back. The transfer itself is left to the service.
 * The Cancellation token is passed only to the download.
 */
using Microsoft.Identity.Client;
using Microsoft.Win32;
using MSDriveDll;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace SolbeRex.Cloud
{
    public class OneDriveManager : ICloudManager
    {
        public event EventHandler<ProgressChangedEventArgs> UploadProgressChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<ProgressChangedEventArgs> DownloadProgressChanged
        {
            add { }
            remove { }
        }

        private readonly OneDriveService _oneDriveService;

        public string CloudSettingsPath { get; set; }
        public System.Threading.CancellationTokenSource Cancellation { get; set; }

        public OneDriveManager()
        {
            _oneDriveService = new OneDriveService();
            Cancellation = new System.Threading.CancellationTokenSource();
        }

        /// <summary>
        /// Any exception turns into null, and callers test with IsNullOrEmpty, so null and empty
        /// both mean "not signed in".
        /// </summary>
        public async Task<string> SignIn()
        {
            try
            {
                return await _oneDriveService.SignInAsync();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<bool> UploadFile(string fileToUpload, string projectID, string originalFilePath)
        {
            var account = await SignIn();

            if (string.IsNullOrEmpty(account))
                return false;

            return await _oneDriveService.UploadFile(fileToUpload, originalFilePath);
        }

        /// <summary>
        /// Here sign-in happens before the save dialog is shown, so the user may be asked to sign
        /// in even when they then cancel the dialog.
        /// </summary>
        public async Task<string> DownloadFile(string originalFileName, string fileId, long totalSizeInBytes, string revisionId, string defaultDownloadDirectory)
        {
            var account = await SignIn();

            if (string.IsNullOrEmpty(account))
                return "";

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

                // The service gets the file id, the shared token and the path the user chose, and
                // its result is returned as it is.
                if (string.IsNullOrEmpty(revisionId))
                    return await _oneDriveService.DownloadFile(fileId, Cancellation.Token, fileName);
            }

            return "";
        }

        public async Task<bool> RemoveFile(string fileId)
        {
            var account = await SignIn();

            if (string.IsNullOrEmpty(account))
                return false;

            return await _oneDriveService.DeleteFile(fileId);
        }

        public void SignOut()
        {
            _oneDriveService.SignOut().Wait();
        }

        /// <summary>
        /// Blocks the calling thread until the service's asynchronous check completes.
        /// </summary>
        public bool IsUserSignedIn()
        {
            var task = _oneDriveService.IsUserSignedIn();
            task.Wait();
            return task.Result;
        }

        public async Task<List<CloudFile>> GetUploadedProjects()
        {
            var retVal = new List<CloudFile>();
            var account = await SignIn();

            if (string.IsNullOrEmpty(account))
                return retVal;


            retVal = await _oneDriveService.GetUploadedProjects();

            return retVal;
        }
    }
}
