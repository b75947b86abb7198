/*
 * Scalar intervalArithmeticDivide parses two JSON intervals, divides the first by the second with
 * the inherited arithmetic and returns the quotient as JSON.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticDivide", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticDivide : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // If either argument is NULL, the result is SQL NULL.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            // With exactly two arguments, First is the dividend and Last is the divisor.
            var interval1 = Interval.FromJSON(args.First() as string);
            var interval2 = Interval.FromJSON(args.Last() as string);

            var divide = _intervalArithmetic.Divide(interval1, interval2);

            return divide.ToJSON();
        }
    }
}
