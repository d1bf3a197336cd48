/*
 * Base class for view models that derive from ThemeHandler and raise PropertyChanged. Because of
 * CallerMemberName, a call from inside a property setter fills in that property's name by itself.
 */
using SolbeRex.Dialogs.Common.ViewModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolbeRex.Dialogs
{
    public class BaseViewModel : ThemeHandler, INotifyPropertyChanged
    {
        #region PropertyChanged Event
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        protected BaseViewModel()
        {

        }
        #endregion

        #region Property Changed

        // Method to notify the dialog view (View) about the change of the property
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
