/*
 * Turns a bool into Visibility: true gives Visible and false gives Hidden, which keeps the
 * element's layout space, unlike Collapsed. A null or non-bool value throws
 * InvalidOperationException, and ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    public class BoolToVisibilityConverter : BaseValueConverter<BoolToVisibilityConverter>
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

            return isAnimationPeriod ? Visibility.Visible : Visibility.Hidden;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
