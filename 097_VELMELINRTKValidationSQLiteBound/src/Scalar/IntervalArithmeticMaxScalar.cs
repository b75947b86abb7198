/*
 * Variadic scalar form of intervalArithmeticMax, which shares its name with the aggregate. All
 * JSON arguments are parsed and passed together to the inherited arithmetic's Max, and the result
 * is returned as JSON.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticMax", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticMaxScalar : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // Unlike the aggregate, which skips NULLs, this form returns SQL NULL when any
            // argument is NULL.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }
            var intervals = args.Select(x => Interval.FromJSON(x as string));
            var max = _intervalArithmetic.Max(intervals.ToArray());
            return max.ToJSON();
        }
    }
}
