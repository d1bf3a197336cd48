/*
 * Gives view models one way to raise PropertyChanged. When called from a property setter,
 * CallerMemberName fills in that property's name, and with no subscribers nothing happens.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EmbeddedSampleApplication.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected BaseViewModel()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
