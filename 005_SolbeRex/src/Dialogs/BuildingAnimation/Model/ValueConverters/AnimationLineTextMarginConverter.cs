/*
 * Computes the margin that places a text label beside an activity inside a period box. Seven bound
 * values are read in order: the activity's margin, its height and width, the text height, the
 * period's margin, and the period's height and width. A wrong count or any type mismatch throws
 * InvalidOperationException. The label is shifted left by half the activity width and centred
 * vertically on the activity, measured from the period's top margin.
 */
using System;
using System.Globalization;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    public class AnimationLineTextMarginConverter : BaseMultiValueConverter<AnimationLineTextMarginConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 7)
            {
                throw new InvalidOperationException("The target must be the margin and the actual width of the text");
            }

            Thickness marginSource;
            switch (values[0])
            {
                case Thickness t:
                    marginSource = t;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text");
            }

            double actualActivityHeight;
            switch (values[1])
            {
                case double height:
                    actualActivityHeight = height;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text");
            }

            double actualActivityWidth;
            switch (values[2])
            {
                case double width:
                    actualActivityWidth = width;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text");
            }

            double actualTextHeight;
            switch (values[3])
            {
                case double height:
                    actualTextHeight = height;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text");
            }

            Thickness marginPeriod;
            switch (values[4])
            {
                case Thickness t:
                    marginPeriod = t;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text");
            }

            double actualPeriodHeight;
            switch (values[5])
            {
                case double height:
                    actualPeriodHeight = height;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text");
            }

            double actualPeriodWidth;
            switch (values[6])
            {
                case double width:
                    actualPeriodWidth = width;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin and the actual width of the text");
            }

            // Top is capped at half the period height, so the label never starts below the middle
            // of the period. Example: activity Top 40, activity height 20, text height 10 and
            // period Top 5 give 40 + 10 - 5 - 5 = 40. With a period height of 100 the cap is 50,
            // so top stays 40.
            double top = Math.Min(marginSource.Top + actualActivityHeight / 2 - actualTextHeight / 2 - marginPeriod.Top, actualPeriodHeight / 2);
            // Bottom takes the rest of the period height, so top, bottom, both period margins and
            // the text height add up to it: 100 - 40 - 5 - 5 - 10 = 40 in the example. Bottom goes
            // negative when the text does not fit.
            double bottom = actualPeriodHeight - top - marginPeriod.Top - marginPeriod.Bottom - actualTextHeight;

            return new Thickness(marginSource.Left - actualActivityWidth / 2, top, marginSource.Right, bottom);
        }

        public override object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
