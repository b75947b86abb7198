using System;
using System.Globalization;
using System.Windows.Data;

namespace VELMELIN.RTP.WPF.Converters
{
    /// <summary>
    /// Gives a date picker the date of a stored value (a date or its text); the chosen date is
    /// stored as is.
    /// </summary>
    public class StringToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime date)
            {
                return date;
            }

            return DateTime.TryParse(value?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed) ? parsed : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
