namespace EmbeddedSampleApplication.ViewModel
{
    public enum CommandStatus
    {
        Pending,
        Succeeded,
        Failed
    }

    // One entry of the command history: the command sent to JaldaRa.XP, its state and JaldaRa.XP's answer.
    public class CommandStatusViewModel : BaseViewModel
    {
        private CommandStatus _status;
        private string _message;

        public int Index { get; set; }

        public string SentCommand { get; set; }

        public CommandStatus Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged();
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged();
            }
        }
    }
}
