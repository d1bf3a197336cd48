/*
 * Turns a colour table's RGB value (red in the low byte) into a brush for a colour button.
 */
using SolbeRex.Dialogs;
using SolbeRex.Model;
using System;
using System.Globalization;
using System.Windows.Media;

namespace SolbeRex.View
{
    public class ColorRefToBrushConverter : BaseValueConverter<ColorRefToBrushConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new SolidColorBrush(new CALColor(System.Convert.ToUInt32(value)).ToDotNetColor());
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
