/*
 * Turns a bool into a background brush: true gives an opaque brush with RGB 216, 225, 230, and
 * false gives an opaque white one. A new SolidColorBrush is made on every call, so no brush is
 * shared between bindings. A null or non-bool value throws InvalidOperationException, and
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    public class BoolToSolidBrushConverter : BaseValueConverter<BoolToSolidBrushConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isAnimationPeriod;
            switch (value)
            {
                case bool b:
                    isAnimationPeriod = b;
                    break;

                default:
                    throw new InvalidOperationException("The target must be a boolean");
            }

            if (isAnimationPeriod)
            {
                return new SolidColorBrush(Color.FromArgb(255, 216, 225, 230));
            }
            else
            {
                return new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
