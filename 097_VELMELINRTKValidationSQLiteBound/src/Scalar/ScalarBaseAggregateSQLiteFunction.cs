/*
 * Base for the interval scalar functions that need arithmetic. Each function object gets its own
 * XpathIntervalArithmetic in _intervalArithmetic, and the class overrides no SQLiteFunction
 * member.
 */
using System.Data.SQLite;
using VELMELIN.IntervalArithmetics;
using VELMELIN.IntervalArithmetics.XPathImplementation;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar
{
    public class ScalarBaseAggregateSQLiteFunction : SQLiteFunction
    {
        protected readonly IIntervalArithmetic _intervalArithmetic;

        public ScalarBaseAggregateSQLiteFunction()
        {
            _intervalArithmetic = new XpathIntervalArithmetic();
        }
    }
}
