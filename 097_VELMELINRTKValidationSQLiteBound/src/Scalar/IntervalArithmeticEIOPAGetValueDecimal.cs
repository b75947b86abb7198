/*
 * Scalar function registered under the SQL name intervalArithmeticGetValueDecimal that turns a
 * stored fact into a JSON interval. Strings are read as JSON intervals and re-serialized. For
 * numbers, the decimals value passed to Interval.FromValueDecimal is chosen from the data type,
 * the table code and, for monetary values, the size of the value.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using VELMELIN.IntervalArithmetics;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticGetValueDecimal", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticEIOPAGetValueDecimal : SQLiteFunction
    {
        /// <summary>
        /// Table code prefixes whose monetary values get 2 decimals. They are matched with
        /// StartsWith, so any table code beginning with one of these entries also qualifies.
        /// </summary>
        private readonly IEnumerable<string> _tables;
        public IntervalArithmeticEIOPAGetValueDecimal()
        {
            _tables = new HashSet<string>()
            {
                "S.06.02",
                "SE.06.02",
                "S.08.01",
                "S.08.02",
                "S.11.01",
                "E.01.01",
                "PF.06.02",
                "PFE.06.02"
            };
        }
     

        public override object Invoke(object[] args)
        {
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            if (args[0] is string s)
            {
                return Interval.FromJSON(s).ToJSON();
            }

            // args[1] is the table code and args[2] names a DataType member; Enum.Parse throws
            // when the name matches no member.
            double val = System.Convert.ToDouble(args[0]);
            var table = args[1] as string;
            var dataType = (DataType)System.Enum.Parse(typeof(DataType), args[2] as string);

            // Percentage is checked first, so it gets 4 decimals even in a listed table.
            if (dataType == DataType.Percentage)
            {
                return Interval.FromValueDecimal(val, 4).ToJSON();
            }

            if (_tables.Any(x => table.StartsWith(x)) && dataType == DataType.Monetary)
            {
                return Interval.FromValueDecimal(val, 2).ToJSON();
            }

            // Other monetary values get coarser decimals as their size grows. For example, 2500000
            // is at least 1000000 but below 100000000, so it gets -3, while 500 gets -1.
            if (dataType == DataType.Monetary)
            {
                var absoluteValue = System.Math.Abs(val);

                if (absoluteValue >= 100000000)
                {
                    return Interval.FromValueDecimal(val, -4).ToJSON();
                }

                if (absoluteValue >= 1000000)
                {
                    return Interval.FromValueDecimal(val, -3).ToJSON();
                }

                if (absoluteValue >= 1000)
                {
                    return Interval.FromValueDecimal(val, -2).ToJSON();
                }

                if (absoluteValue >= 0)
                {
                    return Interval.FromValueDecimal(val, -1).ToJSON();
                }
            }

            // Non-percentage, non-monetary types end here with 0 decimals.
            return Interval.FromValueDecimal(val, 0).ToJSON();
        }
    }
}
