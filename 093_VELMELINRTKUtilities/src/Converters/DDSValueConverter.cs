/*
 * Turns a cell value into a typed object according to a DataType. Strings are parsed as int,
 * decimal, percentage, date or boolean, and any non-string value, including null, is returned
 * unchanged. An empty string and any string that fails to parse yield null. The exceptions are
 * types without a case, which return the original string, and TRUE, which yields true for any
 * non-empty string.
 */
using System;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.Utilities.Converters
{
    public class DDSValueConverter
    {
        public object Convert(object value, DataType dataType)
        {
            object converted;
            int intVal;
            decimal decVal, percVal;

            string valueStr = value as string;

            // The 'as' cast gives null both for a null value and for a non-string, so both skip
            // parsing and come back as they were.
            if (valueStr != null)
            {
                if (String.IsNullOrEmpty(valueStr))
                    return null;
                switch (dataType)
                {
                    case DataType.INTEGER:
                        // TryParse uses the current culture, so separators and signs follow the
                        // thread's regional settings.
                        if (int.TryParse(valueStr, out intVal))
                        {
                            return intVal;
                        }
                        break;

                    case DataType.DECIMAL:
                    case DataType.MONETARY:
                        if (decimal.TryParse(valueStr, out decVal))
                        {
                            return decVal;
                        }
                        break;

                    case DataType.PERCENTAGE:
                        // A trailing percent sign scales the number, so "12.5%" returns 0.125,
                        // while a bare "12.5" is returned unscaled as 12.5.
                        if (valueStr.EndsWith("%"))
                        {
                            if (decimal.TryParse(valueStr.Substring(0, valueStr.Length - 1), out percVal))
                            {
                                return percVal/100;
                            }
                            return null;
                        }
                        if (decimal.TryParse(valueStr, out percVal))
                        {
                            return percVal;
                        }
                        break;

                    case DataType.DATE:
                        try
                        {
                            // Only FormatException is caught, and it breaks out to the null
                            // return; the parse follows the current culture.
                            converted = System.Convert.ToDateTime(valueStr);
                        } catch (FormatException)
                        {
                            break;
                        }
                        return converted;

                    case DataType.BOOLEAN:
                        // The comparison is ordinal and case-sensitive, so "true" or "False" falls
                        // through to null.
                        if (valueStr == "TRUE")
                        {
                            return true;
                        }
                        if (valueStr == "FALSE")
                        {
                            return false;
                        }
                        break;
                    case DataType.TRUE:
                        // The text is ignored here: any non-empty string converts to true.
                        return true;
                    default:
                        return valueStr;
                }
                // Reached only when a parse above failed.
                return null;
            }
            return value;
        }
    }
}
