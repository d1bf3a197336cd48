/*
 * Holds one palette swatch's label, colours and click command for binding. Only BorderThickness
 * raises PropertyChanged, so later changes to the text or colours are not seen by a bound view.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace SolbeRex.ViewModel
{
    internal class PaletteButton : INotifyPropertyChanged
    {
        private double _borderThickness; // Backing field for BorderThickness property

        public string Text { get; set; }
        public Color TextColor { get; set; }
        public Color BackgroundColor { get; set; }
        public double BorderThickness
        {
            get => _borderThickness;
            set
            {
                // An equal value, such as 2 set again to 2, raises no change notice.
                if (_borderThickness != value)
                {
                    _borderThickness = value;
                    OnPropertyChanged(nameof(BorderThickness));
                }
            }
        }
        public DelegateCommand PaletteButtonClickedCommand { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when no name is passed.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
