using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VELMELIN.RTP.WPF.Converters
{
    /// <summary>
    /// Width of the first column header: the data column's width plus the row-header width given as
    /// the parameter, since that header also spans the grid's row-header strip.
    /// </summary>
    public class ColumnHeadersWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new GridLength(System.Convert.ToDouble(value) + System.Convert.ToDouble(parameter));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
