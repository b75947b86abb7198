/*
 * Scalar intervalArithmeticGetValueDecimal turns a stored fact into a JSON interval. A string
 * argument is read as an existing JSON interval and re-serialized. A number is widened by
 * Interval.FromValueDecimal, using a decimals value chosen from the data type named in the third
 * argument.
 */
using System.Data.SQLite;
using System.Linq;
using VELMELIN.IntervalArithmetics;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticGetValueDecimal", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticEBAGetValueDecimal : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            // Values that are already in interval form pass through unchanged apart from the JSON
            // round trip.
            if (args[0] is string s)
            {
                return Interval.FromJSON(s).ToJSON();
            }

            double val = System.Convert.ToDouble(args[0]);
            // The third argument must match a DataType member name, or Enum.Parse throws. The
            // second argument is never read in this class.
            var dataType = (DataType) System.Enum.Parse(typeof(DataType), args[2] as string);

            switch (dataType)
            {
                case DataType.Monetary:
                    // The decimals argument is -3 for monetary values and 4 for percentage
                    // values; any other data type falls through to 0.
                    return Interval.FromValueDecimal(val, -3).ToJSON();
                case DataType.Percentage:
                    return Interval.FromValueDecimal(val, 4).ToJSON();
                case DataType.Metric:
                default:
                    return Interval.FromValueDecimal(val, 0).ToJSON();
            }
        }
    }
}
