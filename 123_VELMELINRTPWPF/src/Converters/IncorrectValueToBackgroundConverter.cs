using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace VELMELIN.RTP.WPF.Converters
{
    /// <summary>
    /// Marks a header whose value is incorrect (ValueIncorrect) with a red background.
    /// </summary>
    public class IncorrectValueToBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? Brushes.LightCoral : Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
