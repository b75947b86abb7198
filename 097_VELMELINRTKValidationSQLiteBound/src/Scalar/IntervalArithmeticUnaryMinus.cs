/*
 * Scalar intervalArithmeticUnaryMinus parses its single JSON interval argument, negates it with
 * the inherited arithmetic's UnaryMinus and returns the result as JSON.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using System.Linq;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    [SQLiteFunction(Name = "intervalArithmeticUnaryMinus", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IntervalArithmeticUnaryMinus : ScalarBaseAggregateSQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // A NULL argument is returned as SQL NULL.
            if (args.Any(x => (x is System.DBNull)))
            {
                return null;
            }

            var interval1 = Interval.FromJSON(args.Single() as string);

            var unaryMinus = _intervalArithmetic.UnaryMinus(interval1);

            return unaryMinus.ToJSON();
        }
    }
}
