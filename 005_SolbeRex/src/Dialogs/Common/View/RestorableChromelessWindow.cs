/*
 * Restores a dialog's last position and size from per-user registry values once its native window
 * exists, and writes them back when it closes. The values sit under the current-user key named by
 * the prefix plus "\Dialogs", one entry per edge or size named after the window with the suffixes
 * _Left, _Top, _Width and _Height. After a restore, if the saved rectangle falls on a different
 * screen from the calling application's window, the dialog is re-centred on the caller's screen. A
 * null or empty prefix or window name turns off both loading and saving.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;
using WinForms = System.Windows.Forms;

namespace SolbeRex.Dialogs.Common.View;

/// <summary>
/// Window that restores its last position and size from the registry.
/// </summary>
public class RestorableChromelessWindow : Window
{
    private readonly string?     _registryKeyPrefix;
    private readonly string?     _windowName;
    /// <summary>
    /// A value of IntPtr.Zero skips the move to the caller's screen, so the restored position is
    /// used as saved.
    /// </summary>
    private readonly IntPtr      _callerHwnd;

    /// <summary>
    /// Constructs a RestorableChromelessWindow.
    /// </summary>
    /// <param name="registryKeyPrefix"></param>
    /// <param name="windowName"></param>
    /// <param name="callerHwnd"></param>
    public RestorableChromelessWindow(string? registryKeyPrefix, string? windowName, IntPtr callerHwnd) 
    {
        _registryKeyPrefix          = registryKeyPrefix;
        _windowName                 = windowName;
        _callerHwnd                 = callerHwnd;

        // SourceInitialized is raised after the window handle exists but before the window is
        // first shown, so restored bounds apply before it appears.
        SourceInitialized          += HandleSourceInitialized;
        Closing                    += HandleClosing;
    }

    private void HandleSourceInitialized(object? sender, EventArgs e) 
    {
        if(string.IsNullOrEmpty(_registryKeyPrefix) || string.IsNullOrEmpty(_windowName))
        {
            return;
        }
        // OpenSubKey opens the key read-only and gives null when it doesn't exist yet, as on a
        // first run, leaving the window's own default bounds in place.
        using var key               = Registry.CurrentUser.OpenSubKey(_registryKeyPrefix + "\\Dialogs");
        if(key == null) 
        {
            return;
        }

        // A restore applies all four values or none: any missing entry returns before a single
        // property is changed.
        var left                    = key.GetValue(_windowName + "_Left");
        if(left == null)
        {
            return;
        }

        var top                     = key.GetValue(_windowName + "_Top");
        if(top == null)
        {
            return;
        }

        var width                   = key.GetValue(_windowName + "_Width");
        if(width == null)
        {
            return;
        }

        var height                  = key.GetValue(_windowName + "_Height");
        if(height == null)
        {
            return;
        }

        Left                        = Convert.ToDouble(left);
        Top                         = Convert.ToDouble(top);
        Width                       = Convert.ToDouble(width);
        Height                      = Convert.ToDouble(height);

        MoveToCallerAppScreen();
    }

    private void MoveToCallerAppScreen()
    {
        if(_callerHwnd == IntPtr.Zero)
        {
            return;
        }

        // The restored bounds are rounded to whole numbers to build the rectangle that
        // Screen.FromRectangle places on a monitor.
        var restoredWindowScreen    = WinForms.Screen.FromRectangle(new System.Drawing.Rectangle(Convert.ToInt32(Left), Convert.ToInt32(Top), Convert.ToInt32(Width), Convert.ToInt32(Height)));
        var callerWindowScreen      = WinForms.Screen.FromHandle(_callerHwnd);

        if(callerWindowScreen == null || restoredWindowScreen == null || restoredWindowScreen.Equals(callerWindowScreen))
        {
            return;
        }

        // Example: if the caller's screen has bounds Left 1920, Top 0, Width 1920 and Height 1080,
        // its centre is (2880, 540), so a 600 by 400 dialog gets Left 2580 and Top 340 while
        // keeping its restored size.
        var screenToMoveTo          = new System.Drawing.Point(callerWindowScreen.Bounds.Left + (callerWindowScreen.Bounds.Width / 2),
                                           callerWindowScreen.Bounds.Top  + (callerWindowScreen.Bounds.Height / 2));
        Left                        = screenToMoveTo.X - (Width  / 2);
        Top                         = screenToMoveTo.Y - (Height / 2);
    }

    private void HandleClosing(object? sender, CancelEventArgs e) 
    {
        if(string.IsNullOrEmpty(_registryKeyPrefix) || string.IsNullOrEmpty(_windowName))
        {
            return;
        }

        // CreateSubKey opens the key for writing, or creates it if absent, so the first close of a
        // dialog creates the entries that later openings read.
        using var key               = Registry.CurrentUser.CreateSubKey(_registryKeyPrefix + "\\Dialogs", true);
        if(key == null)
        {
            return;
        }

        // The names must match those read in HandleSourceInitialized, or a restore finds a missing
        // value and skips.
        key.SetValue(_windowName + "_Left",   Left);
        key.SetValue(_windowName + "_Top",    Top);
        key.SetValue(_windowName + "_Width",  Width);
        key.SetValue(_windowName + "_Height", Height);
    }
}
