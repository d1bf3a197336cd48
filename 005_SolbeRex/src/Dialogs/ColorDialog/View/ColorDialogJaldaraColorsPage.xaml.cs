/*
 * Code-behind for a page whose markup declares no content; the constructor only loads that markup
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolbeRex.Dialogs.ColorDialog.View;

/// <summary>
/// Interaction logic for ColorDialogJaldaraColorsPage.xaml
/// </summary>
public partial class ColorDialogJaldaraColorsPage : Page
{
    /// <summary>
    /// Builds a ColorDialogJaldaraColorsPage.
    /// </summary>
    public ColorDialogJaldaraColorsPage()
    {
        InitializeComponent();
    }
}
