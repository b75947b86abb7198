/*
 * Registers intervalArithmeticMax as a one-argument SQL aggregate. Final takes the list gathered
 * by the base Step and returns the inherited arithmetic's Max over it as JSON.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using VELMELIN.IntervalArithmetics;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Aggregate
{
    [SQLiteFunction(Name = "intervalArithmeticMax", Arguments = 1, FuncType = FunctionType.Aggregate)]
    public class IntervalArithmeticMaxAggregating : AggregateBaseSQLiteFunction
    {
        public override object Final(object contextData)
        {
            // contextData stays null when Step never ran, and the list is empty when every value
            // was NULL; both cases give SQL NULL.
            if (contextData != null)
            {
                var intervals = contextData as List<Interval>;

                if (intervals.Any())
                {
                    var aggregate = _intervalArithmetic.Max(intervals.ToArray());

                    return aggregate.ToJSON();
                }
            }

            return null;
        }
    }
}
