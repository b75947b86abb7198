/*
 * Scalar intervalArithmeticAbs parses its single JSON interval argument, applies the inherited
 * arithmetic's Absolute and returns the result as JSON.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticAbs", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticAbs : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // A NULL argument is passed on as SQL NULL instead of being parsed.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            var interval1 = Interval.FromJSON(args.Single() as string);

            var absolute = _intervalArithmetic.Absolute(interval1);

            return absolute.ToJSON();
        }
    }
}
