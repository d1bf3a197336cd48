/*
 * View-model for one colour button. It holds the colour value, the button's position in the colour
 * table and the command run on a click, plus a helper that raises PropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolbeRex.ViewModel
{
    class ColorButton : INotifyPropertyChanged
    {
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Methods
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a setter can call this with no
        /// argument.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string property = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
        #region Properties
        public uint RGB { get; set; }
        public int IndexInTable { get; set; }
        public DelegateCommand ColorButtonClickedCommand { get; set; }
        #endregion
    }
}
