/*
 * Registers intervalArithmeticMin as a one-argument SQL aggregate. Final reduces the intervals
 * collected by the base Step with the inherited arithmetic's Min and serializes the result as
 * JSON.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using VELMELIN.IntervalArithmetics;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Aggregate
{
    [SQLiteFunction(Name = "intervalArithmeticMin", Arguments = 1, FuncType = FunctionType.Aggregate)]
    public class IntervalArithmeticMinAggregating : AggregateBaseSQLiteFunction
    {
        public override object Final(object contextData)
        {
            // If Step never ran, contextData is null, and all-NULL input leaves an empty list;
            // either way the result is SQL NULL.
            if (contextData != null)
            {
                var intervals = contextData as List<Interval>;

                if (intervals.Any())
                {
                    var aggregate = _intervalArithmetic.Min(intervals.ToArray());

                    return aggregate.ToJSON();
                }
            }


            return null;
        }
    }
}
