/*
 * Flips a bool binding value in both directions; any non-bool value, null included, is passed
 * through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VELMELIN.RTK.WPF.ImportExport.Helpers;

public class BoolInverterConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is bool)
        {
            return !(bool)value;
        }

        // Returning the input instead of throwing leaves non-bool bindings showing their raw
        // value.
        return value;
    }

    /// <summary>
    /// Negation undoes itself, so the back-conversion is the same as the forward one.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is bool)
        {
            return !(bool)value;
        }

        return value;
    }
}
