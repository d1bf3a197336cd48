/*
 * Plain data for one weekend span inside a period bar: its dates plus the width and margin
 * computed by PeriodViewModel, with no change notices.
 */
using System;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class WeekendInterval
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public double Width { get; set; }
        public Thickness Margin { get; set; }
        public Boolean IsEnabled { get; set; }
    }
}
