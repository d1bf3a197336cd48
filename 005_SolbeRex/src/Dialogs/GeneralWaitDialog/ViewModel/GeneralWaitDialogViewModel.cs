/*
 * Title and message of the general wait window; changing either updates the open window.
 */
namespace SolbeRex.Dialogs.GeneralWaitDialog.ViewModel
{
    public class GeneralWaitDialogViewModel : BaseViewModel
    {
        private string _title;
        private string _message;

        public string Title
        {
            get => _title;
            set { _title = value; OnPropertyChanged(nameof(Title)); }
        }

        public string Message
        {
            get => _message;
            set { _message = value; OnPropertyChanged(nameof(Message)); }
        }
    }
}
