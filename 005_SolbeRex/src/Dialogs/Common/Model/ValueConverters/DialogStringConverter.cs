/*
 * Turns an integer dialog string id into text from DialogResources.GetDialogString for display
 * through a binding, optionally followed by a space and the converter parameter. Values of any
 * other type throw, and ConvertBack always throws, so the converter supports only one-way use.
 */
using System;
using System.Globalization;
using DalneVio;

namespace SolbeRex.Dialogs.Common.Model.ValueConverters;

/// <summary>
/// Converts an integer value to a string. The string is retrieved from DalneVio.DialogResources.
/// </summary>
public class DialogStringConverter : BaseValueConverter<DialogStringConverter>
{
    /// <summary>
    /// Converts an integer value to a string. The string is retrieved from DalneVio.DialogResources.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        int val;
        // Only a boxed int matches: a long, or a string such as "5", reaches the throw.
        if(value is int result) {
            val                     = result;
        } else {
            throw new InvalidOperationException("The target must be an integer");
        }

        //If the parameter was specified, then use it as a suffix but don't localize it.
        if (parameter != null && !string.IsNullOrEmpty(parameter as string)) {
            return $"{DialogResources.GetDialogString(val)} {parameter}";
        }

        return DialogResources.GetDialogString(val);
    }

    /// <summary>
    /// Only here to satisfy the interface. It's not used.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    /// <exception cref="NotImplementedException"></exception>
    public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
