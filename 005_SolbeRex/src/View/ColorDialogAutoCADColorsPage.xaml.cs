/*
 * Page of the colour picker for an AutoCAD-style palette: 240 general colours in ten rows and 16
 * special colours, each a button that selects its index in the table.
 */
using System.Windows.Controls;

namespace SolbeRex.View
{
    public partial class ColorDialogAutoCADColorsPage : Page
    {
        public ColorDialogAutoCADColorsPage()
        {
            InitializeComponent();
        }
    }
}
