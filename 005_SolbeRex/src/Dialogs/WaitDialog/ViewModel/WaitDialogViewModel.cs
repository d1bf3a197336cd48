/*
 * View model for the sign-in wait window: it shows a message, runs sign-in through the model and
 * raises CloseWindow when sign-in ends, and it passes cancellation through from the view.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolbeRex.Dialogs.WaitDialog.ViewModel
{
    public class WaitDialogViewModel : INotifyPropertyChanged
    {
        private readonly Model.WaitDialogModel _model;

        private string _msgString;
        public string MsgString
        {
            get { return _msgString; }
            set
            {
                // Raises PropertyChanged only when the text really changes.
                if (_msgString != value)
                {
                    _msgString = value;
                    OnPropertyChanged("MsgString");
                }
            }
        }
        public string LoggedUser { get; set; }

        public event EventHandler CloseWindow;
        public event PropertyChangedEventHandler PropertyChanged;

        public WaitDialogViewModel(int provider, string cloudSettingsPath, string str)
        {
            _msgString = str;
            LoggedUser = "";
            _model = new Model.WaitDialogModel(provider, cloudSettingsPath);
        }

        /// <summary>
        /// async void, so callers cannot await it; LoggedUser is set to the model's result, which
        /// is empty when sign-in could not start.
        /// </summary>
        public async void LoginOnLoad()
        {
            try
            {
                LoggedUser = await _model.SignIn();
            }
            catch (Exception)
            {
                LoggedUser = "";
            }
            // Raised after every sign-in attempt, so the dialog closes whatever the result.
            CloseWindow?.Invoke(this, EventArgs.Empty);
        }

        internal void CancelToken()
        {
            _model.CancelToken();
        }

        private void OnPropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
