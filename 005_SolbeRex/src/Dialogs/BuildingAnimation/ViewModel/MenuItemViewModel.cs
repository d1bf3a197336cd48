/*
 * A menu entry whose enabled state and disabled-state tooltip are computed from its command's
 * CanExecute(null) each time they are read. Because those two values are computed, they raise no
 * change notices themselves, so RefreshProperties must be called whenever the command's state may
 * have changed. The enabled-state tooltip is stored normally and notifies through its setter.
 */
namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class MenuItemViewModel : BaseViewModel
    {
        #region Public properties

        public string Name { get; set; }
        public string TooltipForEnabledControl
        {
            get { return this._tooltipForEnabledControl; }
            set
            {
                // An equal value returns early, so no redundant PropertyChanged is raised.
                if (this._tooltipForEnabledControl == value)
                    return;
                this._tooltipForEnabledControl = value;
                this.OnPropertyChanged("TooltipForEnabledControl");
            }
        }
        public string TooltipForDisabledControl
        {
            get
            {
                // The stored text is returned only while a command exists and cannot execute; with
                // no command, or with a command that can run, the result is an empty string.
                if (this.Command == null)
                    return "";
                else if (!this.Command.CanExecute(null))
                    return this._tooltipForDisabledControl;
                else
                    return "";
            }
            set
            {
                if (this._tooltipForDisabledControl == value)
                    return;
                this._tooltipForDisabledControl = value;
                this.OnPropertyChanged("TooltipForDisabledControl");
            }
        }
        public DelegateCommand Command { get; set; }
        /// <summary>
        /// An item without a command counts as disabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return (this.Command == null ? false : this.Command.CanExecute(null));
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Raises change notices for both computed properties so that bound controls read
        /// CanExecute again; without this call they keep showing the old enabled state.
        /// </summary>
        internal void RefreshProperties()
        {
            this.OnPropertyChanged("IsEnabled");
            this.OnPropertyChanged("TooltipForDisabledControl");
        }
        #endregion
        #region Private properties

        private string _tooltipForEnabledControl;
        private string _tooltipForDisabledControl;

        #endregion

    }
}
