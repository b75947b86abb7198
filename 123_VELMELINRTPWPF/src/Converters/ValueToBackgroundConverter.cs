using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure.Helpers;

namespace VELMELIN.RTP.WPF.Converters
{
    /// <summary>
    /// Marks a cell value that does not read as the cell's data type (the parameter) with a red
    /// background; other cells stay transparent and show the cell's own background.
    /// </summary>
    public class ValueToBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dataType = (DataType)parameter;
            if (dataType == DataType.ENUMERATION || new DataTypeValidator().ConvertToDisplay(value, dataType, out _))
            {
                return Brushes.Transparent;
            }

            return Brushes.LightCoral;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
