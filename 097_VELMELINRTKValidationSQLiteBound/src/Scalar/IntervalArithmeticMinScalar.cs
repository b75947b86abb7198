/*
 * Variadic scalar form of intervalArithmeticMin, which shares its name with the aggregate. Every
 * JSON argument is parsed into one array for the inherited arithmetic's Min, and the result is
 * returned as JSON.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticMin", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticMinScalar : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // The aggregate skips NULLs, but here a single NULL argument makes the result SQL
            // NULL.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }
            var intervals = args.Select(x => Interval.FromJSON(x as string));
            var min = _intervalArithmetic.Min(intervals.ToArray());
            return min.ToJSON();
        }
    }
}
