/*
 * Base for view models that raise property change notifications for WPF bindings.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EvmeRa.WPF.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected BaseViewModel()
        {
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed, and with no
        /// subscribers the null check skips the raise.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => this.PropertyChanged?.Invoke((object) this, new PropertyChangedEventArgs(propertyName));
    }
}
