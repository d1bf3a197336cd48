/*
 * Computes a left-only margin for the text at the end of a period. Three bound values are read in
 * order, a Thickness and two doubles, and a wrong count or type throws InvalidOperationException.
 * The result keeps only the left offset and sets top, right and bottom to 0.
 */
using System;
using System.Globalization;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    public class PeriodEndTextMarginConverter : BaseMultiValueConverter<PeriodEndTextMarginConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 3)
            {
                throw new InvalidOperationException("The target must be the margin and the actual width of the text and period");
            }

            Thickness marginSource;
            switch (values[0])
            {
                case Thickness t:
                    marginSource = t;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text and period");
            }

            double actualActivityWidth;
            switch (values[1])
            {
                case double width:
                    actualActivityWidth = width;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text and period");
            }

            double actualPeriodWidth;
            switch (values[2])
            {
                case double width:
                    actualPeriodWidth = width;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text and period");
            }

            // Left is the source left plus the activity width, minus the period width and 1. An
            // element that wide therefore ends one unit inside the activity's right edge. Example:
            // 300 + 60 - 40 - 1 = 319.
            return new Thickness(marginSource.Left + actualActivityWidth - actualPeriodWidth - 1, 0, 0, 0);
        }

        public override object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
