/*
 * Code-behind that only loads the icon's XAML markup.
 */
using System.Windows.Controls;

namespace EvmeRa.WPF.View.Icons
{
    public partial class BackIcon : Viewbox
    {
        public BackIcon() => this.InitializeComponent();
    }
}
