/*
 * Width of the activity-name column of the animation panel.
 */
namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class NameColumnWidthViewModel : BaseViewModel
    {
        private double _columnWidth;

        public double ColumnWidth
        {
            get => _columnWidth;
            set
            {
                // An equal width returns before notifying, so bindings writing the same width back
                // raise no further change.
                if (_columnWidth == value)
                    return;
                _columnWidth = value;
                OnPropertyChanged(nameof(ColumnWidth));
            }
        }
    }
}
