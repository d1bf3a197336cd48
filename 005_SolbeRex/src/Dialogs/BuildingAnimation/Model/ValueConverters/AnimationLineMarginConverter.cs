/*
 * Multi-value converter that shifts a margin to the right by a list's width. It expects exactly a
 * Thickness and a double, adds the width to Left, and copies the other three sides unchanged.
 */
using System;
using System.Globalization;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    public class AnimationLineMarginConverter : BaseMultiValueConverter<AnimationLineMarginConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] type is Thickness
            // values[1] type is double
            Thickness animationLineMargin;
            // Any other count or type of values, including DependencyProperty.UnsetValue, fails
            // this check and throws.
            if (values.Length == 2 && values[0] is Thickness && values[1] is Double)
            {
                Thickness oldMargin = (Thickness)values[0];
                double listWidth = (double)values[1];
                // Example: margin (10,5,0,0) and width 200 give (210,5,0,0).
                animationLineMargin = new Thickness(oldMargin.Left + listWidth, oldMargin.Top, oldMargin.Right, oldMargin.Bottom);
            }
            else
            {
                throw new InvalidOperationException("The target must be the margin and the actual width of the activity list");
            }

            // Do the conversion
            return animationLineMargin;
        }

        public override object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
