using System.Data.SQLite;
using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Aggregate;

namespace VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Aggregate
{
    /// <summary>
    /// Aggregates over interval JSON values; NULL rows are skipped.
    /// </summary>
    public static class AggregateFunctions
    {
        public static SqliteConnection AddIntervalSum(SqliteConnection connection) => connection.Bind(new IntervalArithmeticSum());

        public static SqliteConnection AddIntervalTotal(SqliteConnection connection) => connection.Bind(new IntervalArithmeticTotal());

        public static SqliteConnection AddIntervalMax(SqliteConnection connection) => connection.Bind(new IntervalArithmeticMaxAggregating());

        public static SqliteConnection AddIntervalMin(SqliteConnection connection) => connection.Bind(new IntervalArithmeticMinAggregating());

        /// <summary>
        /// As SQL total() to sum(): the interval sum, but 0±0 instead of NULL for a group without
        /// values.
        /// </summary>
        [SQLiteFunction(Name = "intervalArithmeticTotal", Arguments = 1, FuncType = FunctionType.Aggregate)]
        private class IntervalArithmeticTotal : IntervalArithmeticSum
        {
            public override object Final(object contextData) => base.Final(contextData) ?? _intervalArithmetic.Sum().ToJSON();
        }
    }
}
