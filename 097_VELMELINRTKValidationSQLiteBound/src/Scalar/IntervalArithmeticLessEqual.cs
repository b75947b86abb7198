/*
 * Scalar intervalArithmeticLessEqual parses two JSON interval operands and returns the inherited
 * arithmetic's LessOrEqual result for first against last, without JSON serialization.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticLessEqual", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticLessEqual : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // Either operand being NULL turns the comparison into SQL NULL.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            var interval1 = Interval.FromJSON(args.First() as string);
            var interval2 = Interval.FromJSON(args.Last() as string);

            return _intervalArithmetic.LessOrEqual(interval1, interval2);
        }
    }
}
