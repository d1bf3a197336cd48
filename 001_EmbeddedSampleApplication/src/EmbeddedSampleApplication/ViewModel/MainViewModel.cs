namespace EmbeddedSampleApplication.ViewModel
{
    // The main window's view model: the frame content that is shown and whether the UI is blocked.
    public class MainViewModel : BaseViewModel
    {
        private bool _blockUI;
        private object _actualFrameContent;

        public bool BlockUI
        {
            get => _blockUI;
            set
            {
                _blockUI = value;
                OnPropertyChanged();
            }
        }

        public object ActualFrameContent
        {
            get => _actualFrameContent;
            set
            {
                _actualFrameContent = value;
                OnPropertyChanged();
            }
        }
    }
}
