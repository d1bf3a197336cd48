/*
 * Puts the two cloud managers behind one provider number. Each list, download or remove call
 * builds a fresh GoogleDriveManager for 1 or OneDriveManager for 2, gives it the settings path,
 * runs the operation and keeps that manager in CloudManager. Any other provider number makes these
 * calls return an empty list, an empty path or false without contacting a drive. Cancellation
 * always goes to the manager from the latest call, so CancelToken and CancelAndDisposeToken need
 * at least one operation to have run first.
 */
using SolbeRex.Cloud;
using DalneVio;
using MSDriveDll;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.Model
{
    /// <summary>
    /// backend for browse and download files from the cloud
    /// </summary>
    class BrowseAndDownloadModel
    {
        /// <summary>
        /// which cloud provider (1 for google drive, 2 for one drive)
        /// </summary>
        public int Provider { get; set; }
        /// <summary>
        /// Handed to each new manager; the model itself only passes it on.
        /// </summary>
        public string CloudSettingsPathInModel { get; set; }
        /// <summary>
        /// The target folder given to the manager on every download.
        /// </summary>
        public string DefaultDownloadDirectory { get; set; }
        public event EventHandler<Cloud.ProgressChangedEventArgs> ChangeProgressbarValue;

        //indicates which cloud provider is chosen
        private ICloudManager CloudManager;

        /// <summary>
        /// Only stores the settings; no manager exists until the first operation.
        /// </summary>
        public BrowseAndDownloadModel(int provider, string cloudSettingsPath, string defaultDownloadDir)
        {
            Provider = provider;
            CloudSettingsPathInModel = cloudSettingsPath;
            DefaultDownloadDirectory = defaultDownloadDir;
        }

        /// <summary>
        /// retrieves all gedit projects uploaded to a provider (google drive or one drive)
        /// </summary>
        /// <returns>the uploaded projects, each with fileId, name and size</returns>
        public async Task<List<CloudFile>> GetProjectsOnDrive()
        {
            List<CloudFile> CloudProjects = new List<CloudFile>();
            // Building a manager here replaces any earlier one in CloudManager, together with the
            // cancellation source that cancel calls reach.
            if (Provider == 1 || Provider == 2)
            {                
                if (Provider == 1)
                {
                    CloudManager = new GoogleDriveManager { CloudSettingsPath=CloudSettingsPathInModel };
                }
                else if (Provider == 2)
                {
                    CloudManager = new OneDriveManager { CloudSettingsPath = CloudSettingsPathInModel };
                }
                // An unknown provider skips this block and returns the empty list.
                CloudProjects = await CloudManager.GetUploadedProjects();                    
            }
            return CloudProjects;
        }

        /// <summary>
        /// downloads a file from a specified cloud provider
        /// </summary>
        /// <param name="originalFileName">the file name including extention</param>
        /// <param name="fileId">the file id</param>
        /// <param name="totalSizeInBytes">the filesize in bytes</param>
        /// <returns>the path of the downloaded file</returns>
        public async Task<string> DownloadFile(string originalFileName, string fileId, long totalSizeInBytes, string revisionId)
        {
            string retPath = "";
            if (Provider == 1 || Provider == 2)
            {
                if (Provider == 1)
                {
                    CloudManager = new GoogleDriveManager { CloudSettingsPath = CloudSettingsPathInModel };
                }
                else if (Provider == 2)
                {
                    CloudManager = new OneDriveManager { CloudSettingsPath = CloudSettingsPathInModel };
                }
                // The handler is subscribed on each fresh manager, so every manager carries one
                // subscription that forwards progress through ChangeProgressbarValue.
                CloudManager.DownloadProgressChanged += Model_DownloadProgressChanged;
                // An unknown provider returns "", which the viewmodel treats as a failed download.
                retPath = await CloudManager.DownloadFile(originalFileName, fileId, totalSizeInBytes, revisionId, DefaultDownloadDirectory);                
            }
            return retPath;
        }

        /// <summary>
        /// Removes a specified file from a cloud provider
        /// </summary>
        /// <param name="fileId">used to specify which file to remove</param>
        public async Task<bool> RemoveFile(string fileId)
        {
            bool retBool = false;
            if (Provider == 1 || Provider == 2)
            {
                if (Provider == 1)
                {
                    CloudManager = new GoogleDriveManager { CloudSettingsPath = CloudSettingsPathInModel };
                }
                else if (Provider == 2)
                {
                    CloudManager = new OneDriveManager { CloudSettingsPath = CloudSettingsPathInModel };
                }
                // False reports a failed removal, and also the case of an unknown provider.
                retBool =  await CloudManager.RemoveFile(fileId);
            }
            return retBool;
        }

        private void Model_DownloadProgressChanged(object sender, Cloud.ProgressChangedEventArgs e)
        {
            ChangeProgressbarValue?.Invoke(this, e);
        }

        /// <summary>
        /// cancel the token source
        /// </summary>
        internal void CancelToken()
        {
            // Cancels the source of the most recently created manager; an operation still running
            // on an older manager is not reached.
            CloudManager.Cancellation.Cancel();
        }


        /// <summary>
        /// cancel and dispose the token source
        /// </summary>
        internal void CancelAndDisposeToken()
        {
            // Cancel comes before Dispose because a disposed source can no longer be cancelled.
            CloudManager.Cancellation.Cancel();
            CloudManager.Cancellation.Dispose();
        }
    }

    /// <summary>
    /// a cloud file item, used by the viewmodel to add projects to the listview 
    /// </summary>
    class CloudFileItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Backs Visible, the only property that notifies, because revision rows are shown and
        /// hidden after they are already in the list.
        /// </summary>
        private bool _visible;
        public string Name { get; set; }
        public long Size { get; set; }
        public DateTime Date { get; set; }
        public string FileId { get; set; }
        /// <summary>
        /// Empty for the current file and set for a revision; the viewmodel uses it to tell the two
        /// kinds of row apart.
        /// </summary>
        public string RevisionId { get; set; }
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged();
                }
            }
        }
        public DelegateCommand DownloadFileCommand { get; set; }
        public DelegateCommand ListRevisionCommand { get; set; }
        public DelegateCommand RemoveFileCommand { get; set; }        

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
