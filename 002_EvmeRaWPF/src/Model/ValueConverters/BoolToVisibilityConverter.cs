using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using SolbeRex.Dialogs;

namespace EvmeRa.WPF.Model.ValueConverters
{
    // Define the value converter that simplifies converting between View and ViewModel Bool types
    // Extends the Value Converter's base class
    public class BoolToVisibilityConverter : BaseValueConverter<BoolToVisibilityConverter>
    {
        // Convert the value from 'bool' to 'System.Windows.Visibility'
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool == false)
                throw new InvalidOperationException("The target must be a boolean");

            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        } // end of method Convert

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        } // end of method ConvertBack

    } // end of class BoolToVisibilityConverter

} // end of namespace EvmeRa.WPF.Model.ValueConverters
