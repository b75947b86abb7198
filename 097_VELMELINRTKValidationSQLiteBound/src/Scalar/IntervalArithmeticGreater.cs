/*
 * Scalar intervalArithmeticGreater applies the inherited arithmetic's Greater to two JSON
 * intervals, first against last. It hands the comparison result straight back to SQLite without
 * serializing it.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticGreater", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticGreater : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // A NULL operand makes the comparison SQL NULL.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            var interval1 = Interval.FromJSON(args.First() as string);
            var interval2 = Interval.FromJSON(args.Last() as string);

            return _intervalArithmetic.Greater(interval1, interval2);
        }
    }
}
