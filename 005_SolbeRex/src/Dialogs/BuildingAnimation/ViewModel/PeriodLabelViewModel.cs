/*
 * Plain data for one date label on the timeline: its date, width, left-margin placement and
 * visibility. None of its setters raise change notices.
 */
using System;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class PeriodLabelViewModel : BaseViewModel
    {
        public DateTime Date { get; set; }
        public double Width { get; set; }
        public Thickness Margin { get; set; }
        public Boolean IsVisible { get; set; }
    }
}
