/*
 * Drives the cloud file dialog. ListFilesOnLoad asks the model for the projects on the chosen
 * drive and fills CloudFiles with one visible row per file, followed by hidden rows for its
 * revisions, newest first. Each row carries its own download, revision-toggle and remove commands
 * as closures over this view model, so they share its busy flags, CloudFiles and the model. When a
 * download succeeds and the user chooses to open it, the path goes into SelectedPath and
 * CloseDialogAndOpenProject is raised. WindowIsClosed has the model cancel and dispose the current
 * cancellation source.
 */
using SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.Model;
using SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.Model.ListViewLayout;
using DalneVio;
using MSDriveDll;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.ViewModel
{
    /// <summary>
    /// the viewmodel for the cloud browse and download dialog
    /// </summary>
    class BrowseAndDownloadViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once in the constructor and never replaced; every row command and the cancel
        /// command go through it.
        /// </summary>
        private readonly BrowseAndDownloadModel _model;
        /// <summary>
        /// The two busy flags drive separate indicators: the loader flag covers listing and
        /// removal, the download flag covers downloads. Each setter raises PropertyChanged only
        /// when the value really changes.
        /// </summary>
        private bool _isBusyLoader;
        private bool _isBusyDownload;
        private string _busyIndicatorLoaderContent;
        private string _busyIndicatorDownloadContent;

        public bool IsBusyLoader
        {
            get { return _isBusyLoader; }
            set
            {
                if (_isBusyLoader != value)
                {
                    _isBusyLoader = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool IsBusyDownload
        {
            get { return _isBusyDownload; }
            set
            {
                if (_isBusyDownload != value)
                {
                    _isBusyDownload = value;
                    OnPropertyChanged();
                }
            }
        }
        public string BusyIndicatorLoaderContent
        {
            get { return _busyIndicatorLoaderContent; }
            set
            {
                if (_busyIndicatorLoaderContent != value)
                {
                    _busyIndicatorLoaderContent = value;
                    OnPropertyChanged();
                }
            }
        }
        public string BusyIndicatorDownloadContent
        {
            get { return _busyIndicatorDownloadContent; }
            set
            {
                if (_busyIndicatorDownloadContent != value)
                {
                    _busyIndicatorDownloadContent = value;
                    OnPropertyChanged();
                }
            }
        }
        public string NameColumnHeader { get { return DialogResources.GetDialogString(4227); } }
        public string SizeColumnHeader { get { return DialogResources.GetDialogString(5032); } }
        public string DateColumnHeader { get { return DialogResources.GetDialogString(10187); } }
        public string DownloadColumnHeader { get { return DialogResources.GetDialogString(9561); } }
        public string RemoveColumnHeader { get { return DialogResources.GetDialogString(282); } }
        public string HistoryColumnHeader { get { return DialogResources.GetDialogString(6808); } }
        /// <summary>
        /// Stays empty until the user agrees to open a downloaded file.
        /// </summary>
        public string SelectedPath { get; set; }
        public DelegateCommand CancelDownloadCommand { get; set; }
        /// <summary>
        /// A flat list holding both kinds of row: a file row has an empty RevisionId, and its
        /// revision rows follow it with a non-empty one. The remove command replaces the whole
        /// instance, so bindings pick up changes through the CloudFiles notification, not through
        /// the old collection.
        /// </summary>
        public ObservableCollection<CloudFileItem> CloudFiles { get; set; }

        public BrowseAndDownloadViewModel(int provider, string cloudSettingsPath, string defaultDownloadDir)
        {
            // Starts in the loading state; ListFilesOnLoad clears it when listing ends, whether
            // the listing succeeds or fails.
            IsBusyLoader = true;
            IsBusyDownload = false;
            SelectedPath = "";
            BusyIndicatorLoaderContent = DialogResources.GetDialogString(9241);
            BusyIndicatorDownloadContent = DialogResources.GetDialogString(9242);
            CloudFiles = new ObservableCollection<CloudFileItem>();

            _model = new BrowseAndDownloadModel(provider, cloudSettingsPath, defaultDownloadDir);
            _model.ChangeProgressbarValue += SetProgressBarValue;

            // Cancels through the model's current cloud manager, which is the one created by the
            // latest list, download or remove call.
            CancelDownloadCommand = new DelegateCommand((param) =>
            {
                _model.CancelToken();
            });
        }

        /// <summary>
        /// retrieves files asynchronously from cloud and adds them to a collection  
        /// </summary>
        public async void ListFilesOnLoad()
        {
            // The method is async void, so callers cannot await it and every exception is handled
            // here. Any failure, even one from a single file, stops the listing, keeps the rows
            // already added and clears the loader flag.
            try
            {
                // Sorted by the name without its extension, so a file named alpha comes before one
                // named beta whatever their dates.
                var files = (await _model.GetProjectsOnDrive()).OrderBy(x => x.FileNameWithoutExtension);
                foreach (CloudFile file in files)
                {
                    // File row: it is always visible. Size is whole mebibytes by integer division,
                    // e.g. 5,767,168 bytes / 1,048,576 = 5, and any file under 1,048,576 bytes
                    // shows 0.
                    CloudFiles.Add(new CloudFileItem
                    {
                        Name = file.FileNameWithExtension,
                        Date = file.ModificationDate,
                        FileId = file.Id,
                        RevisionId = "",
                        Size = file.SizeInBytes / 1048576,
                        Visible = true,
                        DownloadFileCommand = new DelegateCommand(async (param) =>
                        {
                            IsBusyDownload = true;
                            // The row passes itself as the command parameter, and its Name is used
                            // unchanged as the download file name.
                            CloudFileItem item = param as CloudFileItem;
                            string path = await _model.DownloadFile(item.Name, item.FileId, file.SizeInBytes, item.RevisionId);
                            IsBusyDownload = false;
                            // The model returns an empty string when no file was produced, and
                            // that case shows the error box.
                            if (!String.IsNullOrEmpty(path))
                            {
                                var messageBoxResult = MessageBox.Show(DialogResources.GetDialogString(9243),
                                    DialogResources.GetDialogString(1), MessageBoxButton.YesNo, MessageBoxImage.Question);
                                if (MessageBoxResult.Yes == messageBoxResult)
                                {
                                    // SelectedPath is set before the event is raised, so a
                                    // subscriber can read the chosen path.
                                    SelectedPath = path;
                                    CloseDialogAndOpenProject?.Invoke(this, EventArgs.Empty);
                                }
                            }
                            else
                            {
                                MessageBox.Show(DialogResources.GetDialogString(9244),
                                    DialogResources.GetDialogString(9245), MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }),
                        ListRevisionCommand = new DelegateCommand((param) =>
                        {
                            CloudFileItem item = param as CloudFileItem;
                            // Only a file row (empty RevisionId) toggles; the command does nothing
                            // on a revision row. Every revision row with the same FileId flips, so
                            // a file's revisions show or hide together.
                            if (String.IsNullOrEmpty(item.RevisionId))
                            {
                                foreach (CloudFileItem citem in CloudFiles)
                                {
                                    if (!string.IsNullOrEmpty(citem.RevisionId) && citem.FileId == item.FileId)
                                    {
                                        citem.Visible = !citem.Visible;
                                    }
                                }
                            }
                        }),
                        RemoveFileCommand = new DelegateCommand(async (param) =>
                        {                            
                            // The user must confirm first; on No nothing is removed and no busy
                            // indicator appears.
                            var messageBoxResult = MessageBox.Show(DialogResources.GetDialogString(9246),
                                DialogResources.GetDialogString(9248), MessageBoxButton.YesNo, MessageBoxImage.Question);
                            if (MessageBoxResult.Yes == messageBoxResult)
                            {
                                IsBusyLoader = true;
                                CloudFileItem fileItem = param as CloudFileItem;
                                bool result = await _model.RemoveFile(fileItem.FileId);
                                IsBusyLoader = false;
                                if (result)
                                {
                                    // Filtering by FileId drops the file row and all its revision
                                    // rows at once, since they share that id. A new collection is
                                    // assigned and announced by hand because the CloudFiles setter
                                    // does not notify.
                                    IEnumerable<CloudFileItem> tempCloudFiles = CloudFiles.Where(x => x.FileId != fileItem.FileId);
                                    CloudFiles = new ObservableCollection<CloudFileItem>(tempCloudFiles);
                                    OnPropertyChanged("CloudFiles");
                                }
                                else
                                {
                                    MessageBox.Show(DialogResources.GetDialogString(9247),
                                         DialogResources.GetDialogString(9249), MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }



                        })
                    });
                    // Revisions of one file are collected and then ordered by modification date,
                    // so they come out newest first; revisions sharing a date are all kept.
                    List<CloudFileItem> CloudRevisionFiles = new List<CloudFileItem>();
                    foreach (CloudRevisionFile revision in file.RevisionList)
                    {
                        // Revision rows start hidden and are shown through the file row's revision
                        // command. The indented name prefix sets them apart in the list and is
                        // stripped again before download. They get no remove or revision command.
                        CloudRevisionFiles.Add(
                            new CloudFileItem
                            {
                                Name = "   - " + file.FileNameWithExtension,
                                Date = revision.ModificationDate,
                                FileId = file.Id,
                                RevisionId = revision.RevisionId,
                                Size = revision.SizeInBytes / 1048576,
                                Visible = false,
                                DownloadFileCommand = new DelegateCommand(async (param) =>
                                {
                                    IsBusyDownload = true;
                                    CloudFileItem item = param as CloudFileItem;
                                    // Strips the "   - " prefix, e.g. "   - plan.x" becomes
                                    // "plan.x"; the real file name is kept whole.
                                    string orgName = item.Name.Substring("   - ".Length);
                                    string path = await _model.DownloadFile(orgName, item.FileId, revision.SizeInBytes, item.RevisionId);
                                    IsBusyDownload = false;
                                    if (!String.IsNullOrEmpty(path))
                                    {
                                        var messageBoxResult = MessageBox.Show(DialogResources.GetDialogString(9243),
                                            DialogResources.GetDialogString(1), MessageBoxButton.YesNo, MessageBoxImage.Question);
                                        if (MessageBoxResult.Yes == messageBoxResult)
                                        {
                                            SelectedPath = path;
                                            CloseDialogAndOpenProject?.Invoke(this, EventArgs.Empty);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(DialogResources.GetDialogString(9244),
                                            DialogResources.GetDialogString(9245), MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                }),
                            }
                            );
                    }
                    // Added straight after their file row, so each file's revisions sit directly
                    // beneath it in the flat list.
                    foreach (CloudFileItem item in CloudRevisionFiles.OrderByDescending(x => x.Date))
                    {
                        CloudFiles.Add(item);
                    }
                }
            }
            catch (Exception)
            {
                IsBusyLoader = false;
                return;
            }
            IsBusyLoader = false;
        }

        private void SetProgressBarValue(object sender, Cloud.ProgressChangedEventArgs e)
        {
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler CloseDialogAndOpenProject;
        private void OnPropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
        /// <summary>
        /// Cancels, then disposes, the cancellation source of the model's latest cloud manager when
        /// the window closes.
        /// </summary>
        internal void WindowIsClosed()
        {
            _model.CancelAndDisposeToken();
        }
    }
}
