using System;
using System.Globalization;
using System.Windows.Data;

namespace VELMELIN.RTP.WPF.Converters
{
    /// <summary>
    /// Abstract members are shown in the lists but cannot be chosen.
    /// </summary>
    public class IsAbstractIsEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is not true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
