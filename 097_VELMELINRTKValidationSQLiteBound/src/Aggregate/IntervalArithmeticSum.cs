/*
 * Registers intervalArithmeticSum as a one-argument SQL aggregate. Final adds every non-NULL
 * interval of a group with the inherited arithmetic's Sum and returns the sum as JSON.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using VELMELIN.IntervalArithmetics;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Aggregate
{
    [SQLiteFunction(Name = "intervalArithmeticSum", Arguments = 1, FuncType = FunctionType.Aggregate)]
    public class IntervalArithmeticSum : AggregateBaseSQLiteFunction
    {
        public override object Final(object contextData)
        {
            // An empty group, or one holding only NULL values, returns SQL NULL rather than a zero
            // interval.
            if (contextData != null)
            {
                var intervals = contextData as List<Interval>;
                if (intervals.Any())
                {
                    var sum = _intervalArithmetic.Sum(intervals.ToArray());
                    return sum.ToJSON();
                }
            }

            return null;
        }
    }
}
