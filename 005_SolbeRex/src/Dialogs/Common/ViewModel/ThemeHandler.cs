/*
 * Supplies the brushes that dialogs use for a light or a dark theme. Each getter picks one of two
 * fixed colours according to UseDarkMode and returns a newly created brush on every read. The
 * class raises no change notification, so changing UseDarkMode only affects brushes read after the
 * change.
 */
using System.Windows.Media;

namespace SolbeRex.Dialogs.Common.ViewModel;

/// <summary>
/// Utility class to handle common theme variables for dialogs.
/// </summary>
public class ThemeHandler
{
    /// <summary>
    /// Indicates if the dark theme is being used.
    /// </summary>
    public bool UseDarkMode { get; set; }
    /// <summary>
    /// The theme's text foreground.
    /// </summary>
    public SolidColorBrush TextForeground {
        // Brushes handed out earlier keep their colour, because each read builds a separate
        // SolidColorBrush.
        get => new SolidColorBrush(UseDarkMode ? System.Windows.Media.Color.FromRgb(0xf5, 0xf5, 0xf5) : System.Windows.Media.Color.FromRgb(0x59, 0x59, 0x59));
    }
    /// <summary>
    /// The theme's control background color.
    /// </summary>
    public SolidColorBrush ControlBackground {
        get => new SolidColorBrush(UseDarkMode ? System.Windows.Media.Color.FromRgb(0x45, 0x45, 0x45) : System.Windows.Media.Color.FromRgb(0xdd, 0xdd, 0xdd));
    }
    /// <summary>
    /// The theme's control border background color.
    /// </summary>
    public SolidColorBrush ControlBorderBackground {
        // In light mode the border takes the colour that ControlBackground uses in dark mode.
        get => new SolidColorBrush(UseDarkMode ? System.Windows.Media.Color.FromRgb(0x78, 0x78, 0x78) : System.Windows.Media.Color.FromRgb(0x45, 0x45, 0x45));
    }
    /// <summary>
    /// The theme's editable control background color.
    /// </summary>
    public SolidColorBrush EditableControlBackground {
        // In dark mode this matches ControlBackground; only in light mode do editable controls get
        // a different background.
        get => new SolidColorBrush(UseDarkMode ? System.Windows.Media.Color.FromRgb(0x45, 0x45, 0x45) : System.Windows.Media.Color.FromRgb(0xff, 0xff, 0xff));
    }
    /// <summary>
    /// The theme's window background color.
    /// </summary>
    public SolidColorBrush WindowBackground {
        get => new SolidColorBrush(UseDarkMode ? System.Windows.Media.Color.FromRgb(0x1a, 0x1c, 0x20) : System.Windows.Media.Color.FromRgb(0xf5, 0xf5, 0xf5));
    }
    /// <summary>
    /// The theme's window title bar background color.
    /// </summary>
    public SolidColorBrush TitleBarBackground {
        get => new SolidColorBrush(UseDarkMode ? System.Windows.Media.Color.FromRgb(0x1e, 0x1e, 0x1e) : System.Windows.Media.Color.FromRgb(0xf5, 0xf1, 0xf9));
    }
}
