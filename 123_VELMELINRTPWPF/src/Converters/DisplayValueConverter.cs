using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;

namespace VELMELIN.RTP.WPF.Converters
{
    /// <summary>
    /// Shows a stored value as text. The parameter is the value's data type, or for enumerations
    /// the flattened members, whose label is shown for the member ID stored.
    /// </summary>
    public class DisplayValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is IEnumerable<IMemberElement> members)
            {
                return (new ValueToMemberElementConverter().Convert(value, targetType, members, culture) as IMemberElement)?.PresentationLabel;
            }

            // A value that does not read as its type is shown as entered.
            return new DataTypeValidator().ConvertToDisplay(value, (DataType)parameter, out var result) ? result : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The blank choice of the yes/no lists stands for no value.
            return new DataTypeValidator().ConvertBack(value?.ToString().Trim(), (DataType)parameter);
        }
    }
}
