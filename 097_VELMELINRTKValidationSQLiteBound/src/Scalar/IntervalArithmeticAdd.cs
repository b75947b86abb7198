/*
 * Variadic scalar intervalArithmeticAdd folds its JSON interval arguments from left to right with
 * the inherited arithmetic's Add and returns the total as JSON. For example, add(a, b, c)
 * evaluates Add(Add(a, b), c).
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticAdd", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticAdd : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // A single NULL among the arguments makes the whole sum SQL NULL.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            var intervals = args.Select(x => Interval.FromJSON(x as string));

            // At least one argument is needed here. A lone argument is returned re-serialized
            // without any Add call.
            var startInterval = intervals.First();

            foreach (var interval in intervals.Skip(1))
            {
                startInterval = _intervalArithmetic.Add(startInterval, interval);
            }

            return startInterval.ToJSON();
        }
    }
}
