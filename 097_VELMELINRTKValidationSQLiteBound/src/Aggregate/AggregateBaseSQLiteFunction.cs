/*
 * Shared base for the interval aggregate SQL functions. Step parses each non-NULL JSON argument
 * into an Interval and appends it to a list kept in contextData, and each subclass's Final reduces
 * that list to one interval.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Aggregate
{
    public abstract class AggregateBaseSQLiteFunction : SQLiteFunction
    {
        protected readonly IIntervalArithmetic _intervalArithmetic;

        public AggregateBaseSQLiteFunction()
        {
            _intervalArithmetic = new XpathIntervalArithmetic();
        }

        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            // Step 1 starts a new list for the group, and later steps append to the same list.
            if (stepNumber == 1)
            {
                contextData = new List<Interval>();
            }

            var concatenated = contextData as List<Interval>;

            foreach (var valueAsJson in args)
            {
                if ((valueAsJson == null) || (valueAsJson is System.DBNull)) continue;

                var interval = Interval.FromJSON(valueAsJson as string);

                concatenated.Add(interval);
            }
        }
    }
}
