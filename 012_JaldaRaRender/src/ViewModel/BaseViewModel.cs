/*
 * Base class for view models that raises PropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JaldaRaRender.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged implementation

        protected BaseViewModel()
        {
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this without
        /// arguments.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
