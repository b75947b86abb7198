using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.WPF.Converters
{
    /// <summary>
    /// Turns the member ID stored in an enumeration cell into its member among the flattened
    /// members given as the parameter, and a chosen member back into its ID.
    /// </summary>
    public class ValueToMemberElementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter is not IEnumerable<IMemberElement> members)
            {
                return null;
            }

            return int.TryParse(value.ToString(), out var id) ? members.FirstOrDefault(x => x.DatabaseID == id) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as IMemberElement)?.DatabaseID;
        }
    }
}
