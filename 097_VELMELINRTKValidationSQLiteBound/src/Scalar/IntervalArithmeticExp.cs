/*
 * Scalar intervalArithmeticExp parses three JSON interval arguments by position, passes them in
 * that order to the inherited arithmetic's Exp and returns the result as JSON.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticExp", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticExp : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // Any NULL among the three arguments yields SQL NULL before anything is parsed.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            // Positions 0, 1 and 2 map to the three Exp parameters in the same order.
            var interval1 = Interval.FromJSON(args[0] as string);
            var interval2 = Interval.FromJSON(args[1] as string);
            var interval3 = Interval.FromJSON(args[2] as string);

            var exp = _intervalArithmetic.Exp(interval1, interval2, interval3);

            return exp.ToJSON();
        }
    }
}
