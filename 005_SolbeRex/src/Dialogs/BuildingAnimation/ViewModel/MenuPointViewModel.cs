/*
 * A named menu group holding a collection of menu items; PeriodViewModel takes this list as its
 * own menu items.
 */
using System.Collections.ObjectModel;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class MenuPointViewModel : BaseViewModel
    {
        public string Name { get; set; }

        public ObservableCollection<MenuItemViewModel> MenuItems { get; set; }
    }
}
