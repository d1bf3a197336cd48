/*
 * Code-behind for the custom-colour page; it only loads its XAML, which holds an Xceed colour
 * canvas.
 */
using System.Windows.Controls;

namespace SolbeRex.View
{
    /// <summary>
    /// Interaction logic for ColorDialogCustomColorPage
    /// </summary>
    public partial class ColorDialogCustomColorPage : Page
    {
        public ColorDialogCustomColorPage()
        {
            InitializeComponent();
        }
    }
}
