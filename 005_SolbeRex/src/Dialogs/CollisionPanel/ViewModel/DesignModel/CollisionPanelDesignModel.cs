/*
 * Supplies design-time sample data for the collision panel: two rows whose ids overlap, so element
 * 2 appears in both pairs, and a fixed column width. Each read of Instance builds a new object
 * through the protected base constructor, so no messages are sent.
 */
using System.Collections.ObjectModel;

namespace SolbeRex.Dialogs.CollisionPanel.ViewModel.DesignModel
{
    public class CollisionPanelDesignModel : CollisionPanelViewModel
    {
        public CollisionPanelDesignModel()
        {
            CollisionItems = new ObservableCollection<CollisionItemViewModel>
            {
                new CollisionItemViewModel() {
                    Id1 = 1, Id2 = 2,
                    Style1 = @"Floor\Generic - 2 wood plank 2", Style2 = "",
                    Type1 = "IFC elem", Type2 = "IFC elem"
                },
                new CollisionItemViewModel() {
                    Id1 = 2, Id2 = 3,
                    Style1 = @"Basic Wall\Wood Wall - 5 1/2-V", Style2 = @"Floor\Generic - 2 wood plank 2",
                    Type1 = "IFC elem", Type2 = "IFC elem"
                }
            };

            ColumnSize = 185;
        }

        public static CollisionPanelDesignModel Instance
        {
            get { return new CollisionPanelDesignModel(); }
        }
    }
}
