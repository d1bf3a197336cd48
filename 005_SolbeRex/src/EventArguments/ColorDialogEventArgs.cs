/*
 * Event argument types for the color dialog: one carries the page to show when the dialog
 * refreshes, the other a scroll move given as its old and new positions.
 */
using System;
using System.Windows.Controls;

namespace SolbeRex.EventArguments
{
    public class ColorDialogRefreshPageEventArgs : EventArgs
    {
        public Page PageToShow { get; set; }

        public ColorDialogRefreshPageEventArgs(Page page)
        {
            PageToShow = page;
        }
    }

    public class ColorDialogScrollPositionChangedEventArgs : EventArgs
    {
        public int OldPosition { get; set; }

        public int NewPosition { get; set; }

        public ColorDialogScrollPositionChangedEventArgs(Int32 oldP, Int32 newP)
        {
            OldPosition = oldP;
            NewPosition = newP;
        }
    }
}
