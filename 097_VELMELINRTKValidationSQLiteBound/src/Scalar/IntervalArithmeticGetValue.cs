/*
 * Scalar intervalArithmeticGetValue wraps a plain number as a degenerate interval with both bounds
 * equal to that number, so 5 becomes [5, 5], and returns it as JSON.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticGetValue", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticGetValue : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            double val = System.Convert.ToDouble(args[0]);
            var interval = Interval.FromBounds(val, val);

            return interval.ToJSON();
        }
    }
}
