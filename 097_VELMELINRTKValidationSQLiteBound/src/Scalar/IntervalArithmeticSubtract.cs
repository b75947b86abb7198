/*
 * Scalar intervalArithmeticSubtract parses two JSON intervals, subtracts the second from the first
 * with the inherited arithmetic and returns the difference as JSON.
 */
using System.Data.SQLite;
using System.Linq;
using VELMELIN.IntervalArithmetics;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticSubtract", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticSubtract : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // A NULL in either position yields SQL NULL.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            // With two arguments, First is the minuend and Last the subtrahend, so swapping them
            // changes the result.
            var interval1 = Interval.FromJSON(args.First() as string);
            var interval2 = Interval.FromJSON(args.Last() as string);

            var subtract = _intervalArithmetic.Subtract(interval1, interval2);

            return subtract.ToJSON();
        }
    }
}
