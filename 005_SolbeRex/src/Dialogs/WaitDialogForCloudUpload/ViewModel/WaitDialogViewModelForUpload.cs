/*
 * View model for the upload wait window. The view's Loaded handler calls UploadOnLoad, which
 * awaits the model's upload, stores the outcome in Result and raises the static CloseWindow event.
 * Progress events from the model feed ProgressBarValue, which shows on a determinate bar only for
 * provider 1; other providers get an indeterminate bar.
 */
using SolbeRex.Cloud;
using SolbeRex.Dialogs.WaitDialogForCloudUpload.Model;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SolbeRex.Dialogs.WaitDialogForCloudUpload.ViewModel
{
    public class WaitDialogViewModelForUpload : INotifyPropertyChanged
    {
        #region Private Member Variables
        private readonly WaitDialogModelForUpload _model;
        private string _msgString;
        private int _progressBarValue;
        private bool _indeterminateProgressBar;
        #endregion

        #region Public Properties
        public string MsgString
        {
            get { return _msgString; }
            set
            {
                if (_msgString != value)
                {
                    _msgString = value;
                    OnPropertyChanged(nameof(MsgString));
                }
            }
        }

        /// <summary>
        /// Clamped to 0..100 before it is compared, so 105 becomes 100 and -3 becomes 0, and a
        /// clamped value equal to the current one raises no change.
        /// </summary>
        public int ProgressBarValue
        {
            get
            {
                return _progressBarValue;
            }
            set
            {
                var progressBarValue = value > 100 ? 100 : value < 0 ? 0 : value;
                if (_progressBarValue != progressBarValue)
                {
                    _progressBarValue = progressBarValue;
                    OnPropertyChanged(nameof(ProgressBarValue));
                }
            }
        }

        public bool IndeterminateProgressBar
        {
            get
            {
                return _indeterminateProgressBar;
            }
            set
            {
                if (_indeterminateProgressBar != value)
                {
                    _indeterminateProgressBar = value;
                    OnPropertyChanged(nameof(IndeterminateProgressBar));
                }
            }
        }

        /// <summary>
        /// False until an upload finishes, and false again if the upload did not succeed.
        /// </summary>
        public bool Result { get; set; }

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Static, so subscribers hear it from any instance. The sender is the view model after an
        /// upload, or null when raised through InvokeCloseWindow.
        /// </summary>
        public static event EventHandler CloseWindow;
        #endregion
        #endregion

        #region Constructor
        public WaitDialogViewModelForUpload(int provider, string cloudSettingsPath, string str, string fileToUpload, string projectID, string originalFileName)
        {
            // The field is set directly, because no binding exists yet to be notified.
            _msgString = str;
            // Only provider 1 gets a determinate bar; for the others the bar just shows activity.
            IndeterminateProgressBar = provider == 1 ? false : true;
            Result = false;
            _model = new WaitDialogModelForUpload(provider, cloudSettingsPath, fileToUpload, projectID, originalFileName);
            _model.ChangeProgressbarValue += SetProgressBarValue;
        }
        #endregion

        #region Progressbar Event
        private void SetProgressBarValue(object sender, SolbeRex.Cloud.ProgressChangedEventArgs e)
        {
            ProgressBarValue = e.ValueInPercent;
        }
        #endregion

        #region internal methods
        internal void CancelToken()
        {
            _model.CancelToken();
        }
 
        #endregion

        #region private methods
        private void OnPropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
        #endregion

        #region public methods
        /// <summary>
        /// async void, so callers cannot await it; completion is signalled only by CloseWindow,
        /// after Result is set.
        /// </summary>
        public async void UploadOnLoad()
        {
            Result = await _model.Upload();
            CloseWindow?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lets code without an instance close the upload window.
        /// </summary>
        public static void InvokeCloseWindow()
        {
            CloseWindow?.Invoke(null,EventArgs.Empty);
        }

        public bool NeedToShowDialog()
        {
            return _model.NeedToShowDialog;
        }
        #endregion

    }
}
