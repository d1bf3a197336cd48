/*
 * Queues temporary copies of project files and uploads them one at a time to the chosen cloud
 * provider, passing on progress and allowing cancellation. All instances share one static queue:
 * each constructor adds a file and trims the waiting entries, while Upload takes entries from the
 * head until the queue is empty. The queue is locked while it is read or changed, but the network
 * call runs outside the lock.
 */
using SolbeRex.Cloud;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace SolbeRex.Dialogs.WaitDialogForCloudUpload.Model
{
    internal class WaitDialogModelForUpload
    {
        /// <summary>
        /// Static, so every instance shares it; the head stays queued until its upload has
        /// finished.
        /// </summary>
        private static Queue<DataForFileToUpload> FilesToUpload = new Queue<DataForFileToUpload>();
        private ICloudManager CloudManager;
        public int Provider { get; set; }
        public string CloudSettingsPathInModel { get; set; }
        public bool NeedToShowDialog { get; set; }
        public event EventHandler<ProgressChangedEventArgs> ChangeProgressbarValue;

        public WaitDialogModelForUpload(int provider, string cloudSettingsPath, string fileToUpload, string projectID, string originalFileName)
        {
            Provider = provider;
            CloudSettingsPathInModel = cloudSettingsPath;
            lock (FilesToUpload)
            {
                int count = FilesToUpload.Count;
                bool isFileToUploadHere = File.Exists(fileToUpload);
                // True only when the queue is empty; a missing source file is never queued and
                // never shows the dialog.
                NeedToShowDialog = count == 0 && isFileToUploadHere;
                if (isFileToUploadHere)
                {
                    // Keeps the head, which may be uploading, and drops older waiting entries:
                    // queue [A, B] plus C becomes [A, C], and [A] plus C also becomes [A, C].
                    if (count > 1)
                    {
                        DataForFileToUpload currentUpload = FilesToUpload.Dequeue();
                        DeleteTempFiles(FilesToUpload);
                        FilesToUpload.Clear();
                        FilesToUpload.Enqueue(currentUpload);
                    }
                    FilesToUpload.Enqueue(new DataForFileToUpload(fileToUpload, projectID, originalFileName));
                }
            }
        }

        public async Task<bool> Upload()
        {
            try
            {
                // Provider 1 is Google Drive and 2 is OneDrive; any other value returns false
                // without touching the queue.
                if (Provider == 1)//google
                {
                    CloudManager = new GoogleDriveManager() { CloudSettingsPath = CloudSettingsPathInModel };
                }
                else if (Provider == 2)//onedrive
                {
                    CloudManager = new OneDriveManager() { CloudSettingsPath = CloudSettingsPathInModel };
                }
                else
                {
                    return false;
                }
                CloudManager.UploadProgressChanged += Model_UploadProgressChanged;
                bool uploaded = false;
                // Reads the head under the lock but awaits the upload outside it, because await is
                // not allowed inside a lock; entries added in the meantime are handled by later
                // passes of this loop.
                while (!uploaded)
                {
                    string fileToUpload;
                    string projectID;
                    string originalFileName;
                    bool uploadSucceed;
                    lock (FilesToUpload)
                    {
                        DataForFileToUpload CurrentUpload = FilesToUpload.Peek();
                        fileToUpload = CurrentUpload.TmpFilePath;
                        projectID = CurrentUpload.ProjectID;
                        originalFileName = CurrentUpload.OriginalPath;
                    }
                    try
                    {
                        uploadSucceed = await CloudManager.UploadFile(fileToUpload, projectID, originalFileName);
                    }
                    finally
                    {
                        // Runs once UploadFile returns, whether the upload succeeded or not.
                        File.Delete(fileToUpload);
                    }
                    lock (FilesToUpload)
                    {
                        if (uploadSucceed)
                        {
                            FilesToUpload.Dequeue();
                            if (FilesToUpload.Count == 0)
                            {
                                uploaded = true;
                            }
                        }
                        else
                        {
                            // One failed upload discards every pending entry.
                            DeleteTempFiles(FilesToUpload);
                            FilesToUpload.Clear();
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception gives false, including Peek on a queue that was emptied by
                // CancelToken.
                lock (FilesToUpload)
                {
                    DeleteTempFiles(FilesToUpload);
                    FilesToUpload.Clear();
                }
                return false;
            }
        }

        private static void DeleteTempFiles(IEnumerable<DataForFileToUpload> entries)
        {
            foreach (DataForFileToUpload entry in entries)
            {
                try
                {
                    File.Delete(entry.TmpFilePath);
                }
                catch (Exception)
                {
                }
            }
        }

        private void Model_UploadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ChangeProgressbarValue?.Invoke(this, e);
        }

        /// <summary>
        /// Empties the shared queue, then cancels and disposes the manager's cancellation source;
        /// Upload must have created the manager first.
        /// </summary>
        internal void CancelToken()
        {
            lock (FilesToUpload)
            {
                DeleteTempFiles(FilesToUpload);
                FilesToUpload.Clear();
            }
            CloudManager.Cancellation.Cancel();
            CloudManager.Cancellation.Dispose();
        }
    }
}
