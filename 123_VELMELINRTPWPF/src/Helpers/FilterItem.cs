/*
 * Wraps a raw filter value with a display label and a selection flag. The constructor computes the
 * label once: enumeration values are matched to a member element, whose current-language label is
 * used, and other types go through the data type validator's display conversion.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTP.WPF.Converters;
namespace VELMELIN.RTP.WPF.Helpers
{
   public class FilterItem
    {
        public FilterItem(object value, DataType dataType,List<IMemberElement> memberElements=null)
        {
            CrtValue = value;
            var displayValue="N/A";
            // The dynamic cast makes the ConvertToDisplay call bind at run time to the overload
            // that matches the value's actual type.
            if (dataType != DataType.ENUMERATION)
                new DataTypeValidator().ConvertToDisplay((dynamic)value, dataType, out displayValue);
            else
            {
                var converter = new ValueToMemberElementConverter();
                var element = converter.Convert((dynamic)value, typeof(IMemberElement), memberElements, null) as IMemberElement;
                // When the converter's result is not an IMemberElement, the label becomes null
                // rather than keeping the default.
                displayValue = element?.CurrentLanguageLabel;
            }
            DisplayValue = displayValue;
        }

        public object CrtValue { get; }
        public string DisplayValue { get; }

        public bool IsSelected { get; set; }
    }

}
