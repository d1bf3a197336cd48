/*
 * Turns a stored colour integer into a brush, using CALColor to take the red, green and blue
 * channels from RGBValue. An ALColor of -1 yields white whatever RGBValue holds. A new brush is
 * created on each read.
 */
using SolbeRex.Model;
using System.Windows.Media;


namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class PeriodColorViewModel : BaseViewModel
    {
        #region Public properties

        public int ALColor { get; set; }
        public int RGBValue { get; set; }
        public SolidColorBrush ColorBrush
        {
            get
            {
                if (this.ALColor != -1)
                    return new SolidColorBrush(Color.FromRgb(CALColor.GetRValue(this.RGBValue), CALColor.GetGValue(this.RGBValue), CALColor.GetBValue(this.RGBValue)));
                else
                    return new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }
        }
        #endregion
    }
}
