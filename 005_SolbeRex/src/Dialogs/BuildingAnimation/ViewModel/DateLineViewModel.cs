/*
 * One vertical day line behind the period bars: dashed on weekdays, solid and thicker on Sundays.
 */
using System.Windows.Media;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class DateLineViewModel : BaseViewModel
    {
        public double LineX1 { get; set; }
        public double LineY1 { get; set; }
        public double LineX2 { get; set; }
        public double LineY2 { get; set; }
        public bool IsVisible { get; set; }
        public DoubleCollection DashArray { get; set; }
        public double Thickness { get; set; }
    }
}
