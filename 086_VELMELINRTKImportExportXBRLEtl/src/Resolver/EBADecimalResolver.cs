using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver;
using VELMELIN.RTK.DDS.Structure.Model;
using System;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Resolver
{
    /// <summary>
    /// This class is used during the ETL process to resolv the decimals of values
    /// for an EBA fact column that is now a column with fixed properties.
    /// The fact column is a DDSColumn Object which includes information about a column's decimals
    /// since these values may change. 
    /// </summary>
    public class EBADecimalResolver : IDecimalResolver
    {


        /// <summary>
        /// The method resolv the decimal for an rtk fact column and it's value
        /// according the fact column's data type.
        /// If the fact column has a monetary data type, calculate the decimal
        /// depending on the value size.
        /// </summary>
        /// <param name="value"> The value of the fact column.</param>
        /// <param name="factColumn">The rtk fact column.</param>
        /// <returns>interger value which represent the decimal number.</returns>
        public int ResolvDecimal(object value, IDDSFactColumn factColumn)
        {
            if (factColumn.DataType.Equals(DataType.DECIMAL))
            {
                return 4;
            }
            else if (factColumn.DataType.Equals(DataType.INTEGER))
            {
                return 0;
            }
            else
            {
                // Negative XBRL decimals round to the left of the point: 999.99 gives -1 (tens),
                // 250000 gives -2 (hundreds), 2000000 gives -3 (thousands).
                if (factColumn.DataType.Equals(DataType.MONETARY))
                {
                    // Only a monetary value is converted, so a date or text value is never read
                    // as a decimal.
                    decimal valueDecimal = Convert.ToDecimal((dynamic)value);

                    decimal absoluteValueDecimal = Math.Abs(valueDecimal);
                    // The absolute value is used so that negative amounts fall in the same band as
                    // positive ones.
                    if (absoluteValueDecimal >= 0 && absoluteValueDecimal < 1000)
                        return -1;
                    else if (absoluteValueDecimal >= 1000 && absoluteValueDecimal < 1000000)
                        return -2;
                    else if (absoluteValueDecimal >= 1000000)
                        return -3;
                }
                // Reached by every non-monetary type other than Decimal and Integer.
                return 0;
            }

        }
    }
}
