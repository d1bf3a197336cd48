/*
 * Maps a boolean to a visibility value: true gives Visible, and false gives Collapsed, which
 * removes the element from layout. A non-boolean value, including null, fails the type check and
 * throws.
 */
using System;
using System.Globalization;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    public class BoolToCollapsedConverter : BaseValueConverter<BoolToCollapsedConverter>
    {
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // value is a bool
            Boolean input;
            if (value is Boolean)
            {
                input = (Boolean)value;
            }
            else
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            // Do the conversion
            return input ? Visibility.Visible : Visibility.Collapsed;
        }

        public override Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    
}
