/*
 * Converts values between their stored form and display or edit text according to a DataType.
 * ConvertToDisplay formats a raw value for showing. ConvertToEdit reuses it except for MONETARY
 * and DECIMAL. ConvertBack parses edited text back into a long, decimal, DateTime, bool or string.
 * Each method reports success with a bool, and null or empty input counts as success with a null
 * result. Percentages are stored as fractions, so display multiplies by 100 and ConvertBack
 * divides by 100 when a '%' is present.
 */
using System;
using System.Globalization;
using System.Linq;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ViewStructure.Helpers
{
    public class DataTypeValidator
    {
        /// <summary>
        /// Returns false with a null result when the text does not parse for the type, or when the
        /// type has no case below; numeric parsing uses the current culture.
        /// </summary>
        public bool ConvertToDisplay(object value, DataType dataType, out string result)
        {
            // Check for null or empty value
            if (value == null || (value is string && string.IsNullOrEmpty(value.ToString())))
            {
                result = null;
                return true;
            }

            var strValue = value.ToString();
            switch (dataType)
            {
                case DataType.INTEGER:
                    {
                        long l;
                        // Parsing normalizes the text, so "007" becomes "7", while text with a
                        // fractional part such as "12.5" fails.
                        bool success = long.TryParse(strValue, out l);
                        result = success ? l.ToString() : null;
                        return success;
                    }
                case DataType.PERCENTAGE:
                    // Text ending in '%' is taken as already scaled: "12.50%" parses to 12.50 and
                    // G29 drops trailing zeros, giving "12.5%".
                    if (strValue.Last() == '%')
                    {
                        // if the value is already a percentage
                        decimal d;
                        bool success = decimal.TryParse(strValue.Substring(0, strValue.Length - 1), out d);
                        result = success ? d.ToString("G29") + "%" : null;
                        return success;
                    }
                    else
                    {
                        // Otherwise the value is a fraction: 0.25 times 100 is 25.00, shown as
                        // "25%".
                        decimal d;
                        bool success = decimal.TryParse(strValue, out d);
                        result = success ? ((d*100).ToString("G29")) + "%" : null;
                        return success;
                    }

                case DataType.STRING:
                    result = strValue;
                    return true;
                case DataType.DATE:
                    // A DateTime keeps only its date part and is written in the current culture's
                    // short date pattern.
                    if (value is DateTime)
                    {
                        var dt = (DateTime) value;
                        result = dt.Date.ToString("d");
                        return true;
                    }

                    DateTime dateParsed;
                    // String input is read with the invariant culture but written out in the
                    // current culture's short date pattern.
                    if (DateTime.TryParse(strValue, CultureInfo.InvariantCulture, DateTimeStyles.None,
                        out dateParsed))
                    {
                        result = dateParsed.Date.ToString("d");
                        return true;
                    }
                    result = null;
                    return false;
                case DataType.MONETARY:
                case DataType.DECIMAL:
                    decimal number;
                    bool valid = decimal.TryParse(strValue, out number);
                    if (valid)
                    {
                        var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        // More than two digits after the first occurrence of the culture's decimal
                        // separator marks the number as approximate. With "." as separator, ","
                        // for grouping and two default decimal digits, "3.14159" shows as "3.1~"
                        // and "1234.5" shows as "1,234.50".
                        var isApproximateNumber = (strValue.Split(decimalSeparator.ToCharArray()[0]).Length > 1
                            ? strValue.Split(decimalSeparator.ToCharArray()[0])[1]
                            : string.Empty).Length > 2;
                        result = isApproximateNumber ? number.ToString("N1") + "~" : number.ToString("N");
                    }
                    else
                    {
                        result = null;
                    }

                    return valid;
                // Any non-empty value of a TRUE type shows as "TRUE".
                case DataType.TRUE:
                    result = "TRUE";
                    return true;
                case DataType.BOOLEAN:
                    try
                    {
                        bool boolValue;
                        // bool.TryParse accepts "true" or "false" in any letter case. Other values
                        // go to Convert.ToBoolean, where a nonzero number gives TRUE and an
                        // unconvertible value throws, which yields false with a null result.
                        if (bool.TryParse(value.ToString(), out boolValue))
                        {
                            result = boolValue ? "TRUE" : "FALSE";

                            return true;
                        }

                        if (Convert.ToBoolean(value))
                        {
                            result = "TRUE";
                        }
                        else
                        {
                            result = "FALSE";
                        }

                        return true;
                    }
                    catch
                    {
                        result = null;
                        return false;
                    }
            }

            // Reached only for a DataType that has no case above.
            result = null;
            return false;
        }

        /// <summary>
        /// Edit text differs from display only for MONETARY and DECIMAL: the plain parsed number
        /// without grouping or the "~" rounding, so editing keeps full precision. Unparsable text
        /// is handed back unchanged with false.
        /// </summary>
        public bool ConvertToEdit(object value, DataType dataType, out string result)
        {
            // Check for null or empty value
            if (value == null || (value is string && string.IsNullOrEmpty(value.ToString())))
            {
                result = null;
                return true;
            }

            var strValue = value.ToString();

            if (dataType == DataType.MONETARY || dataType == DataType.DECIMAL)
            {
                decimal number;
                bool valid = decimal.TryParse(strValue, out number);
                result = valid ? number.ToString() : strValue;

                return valid;
            }

            // All other types get their display text, so a PERCENTAGE edits as "25%", which
            // ConvertBack turns back into 0.25.
            return ConvertToDisplay(value, dataType, out result);
        }

        public object ConvertBack(string value, DataType dataType)
        {
            bool bStatus;
            // Drops the success flag, so a failed parse and empty input both come back as null.
            return this.ConvertBack(value, dataType, out bStatus);
        }

        public object ConvertBack(string value, DataType dataType, out bool success)
        {
            // success starts true, so null or empty text returns null as a successful result.
            success = true;
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            switch (dataType)
            {
                case DataType.INTEGER:
                {
                    long l;
                    if (long.TryParse(value, out l))
                    {
                        return l;
                    }

                    success = false;
                    return null;
                }

                case DataType.DECIMAL:
                case DataType.MONETARY:
                {
                    decimal number;
                    if (decimal.TryParse(value, out number))
                    {
                        return number;
                    }

                    success = false;
                    return null;
                }

                case DataType.PERCENTAGE:
                    // Text with '%' is treated as display form and scaled down, so "25%" gives
                    // 0.25. Text without it is taken as the stored fraction unchanged, so "0.25"
                    // also gives 0.25.
                    if (value.Last() == '%')
                    {
                        decimal d;

                        // Strip last character (percentage) before parsing as decimal and then divide by 100 to get back to the actual data value.
                        if (decimal.TryParse(value.Substring(0, value.Length - 1), out d))
                        {
                            return d / 100;
                        }
                            
                        success = false;
                    }
                    else
                    {
                        decimal d;
                        if (decimal.TryParse(value, out d))
                        {
                            return d;
                        }

                        success = false;
                    }

                    return null;

                case DataType.STRING:
                    return value;
                case DataType.DATE:
                    DateTime dOut;
                    // Unlike display, date text here is parsed with the current culture.
                    success = DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out dOut);

                    if (success)
                    {
                        return dOut;
                    }

                    return null;
                case DataType.BOOLEAN:
                    // Only "TRUE" or "FALSE" in any letter case maps to a bool; any other text
                    // returns null.
                    if (value.ToUpper() == "TRUE")
                    {
                        return true;
                    }

                    if (value.ToUpper() == "FALSE")
                    {
                        return false;
                    }

                    return null;
                case DataType.TRUE:
                    // Any non-empty text yields true for this type.
                    return true;
            }

            // An unhandled DataType hands the text back unchanged with success false.
            success = false;
            return value;
        }
    }
}
