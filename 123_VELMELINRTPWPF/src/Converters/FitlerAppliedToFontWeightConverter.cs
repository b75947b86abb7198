using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VELMELIN.RTP.WPF.Converters
{
    /// <summary>
    /// A column header is bold while a filter is applied on its column.
    /// </summary>
    public class FitlerAppliedToFontWeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? FontWeights.Bold : FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
