/*
 * Connects the registry-wait window to its model. The model's timer polls the registry; a nonzero
 * value raises RegistryChangedAutomatically, and the Cancel command raises ProcessWasAborted. Both
 * lead to WindowCanBeClosed, and the flag RegistryWasSetAutomatically records which one it was.
 * When the window closes, DialogIsClosed writes the value itself unless the value was seen being
 * set, so a cancelled or closed wait still leaves the flag set.
 */
using SolbeRex.Dialogs.WaitDialogTillRegisrtySet.Model;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SolbeRex.Dialogs.WaitDialogTillRegisrtySet.ViewModel
{
    class WaitDialogTillRegisrtySetViewModel : INotifyPropertyChanged
    {
        #region Private Member Variables
        private readonly WaitDialogTillRegistrySetModel _model;
        private string _msgString;
        #endregion

        #region Public Properties

        public string MsgString
        {
            get { return _msgString; }
            set
            {
                if (value != _msgString)
                {
                    _msgString = value;
                    OnPropertyChanged(nameof(MsgString));
                }
            }
        }

        /// <summary>
        /// True only after the model saw a nonzero value. It stays false after a cancel or if the
        /// window closes first, and DialogIsClosed relies on that.
        /// </summary>
        public bool RegistryWasSetAutomatically { get; set; }

        public DelegateCommand CancelClickedCommand { get; set; }

        #endregion

        public WaitDialogTillRegisrtySetViewModel(string registryKeyPath, string registryKeyName, string msgStr)
        {
            _model = new WaitDialogTillRegistrySetModel(registryKeyPath, registryKeyName);
            _model.RegistryChangedAutomatically += RegistryWasSet;
            _model.ProcessWasAborted += RegistryCheckWasAborted;
            // Cancel stops the polling timer, and the model then raises ProcessWasAborted.
            CancelClickedCommand = new DelegateCommand((param) => _model.StopProcess());
            MsgString = msgStr;
        }

        #region Events
        // View model interaction with View regarding the OnPropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler WindowCanBeClosed;
        #endregion

        #region private methods
        private void OnPropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
        #endregion

        #region internal methods
        internal void StartCheckingRegistryKey()
        {
            _model.StartCheckingRegistryKey();
        }

        private void RegistryWasSet(object sender, EventArgs e)
        {
            RegistryWasSetAutomatically = true;
            WindowCanBeClosed?.Invoke(this, EventArgs.Empty);
        }

        private void RegistryCheckWasAborted(object sender, EventArgs e)
        {
            RegistryWasSetAutomatically = false;
            WindowCanBeClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes 1 when the value was not set elsewhere, so after this call the registry flag is
        /// nonzero whichever way the wait ended.
        /// </summary>
        internal void DialogIsClosed()
        {
            if (!RegistryWasSetAutomatically)
                _model.WriteRegistry();
        }
        #endregion
    }
}
