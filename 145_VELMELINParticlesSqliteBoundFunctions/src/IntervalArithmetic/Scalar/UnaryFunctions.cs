/*
 * Binds the interval absolute value and unary minus functions on a Microsoft.Data.Sqlite
 * connection through Bind, which takes each function's SQL name and argument count from its
 * attribute.
 */
using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar;

namespace VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Scalar
{
    /// <summary>
    /// One interval JSON in, one out; NULL gives NULL.
    /// </summary>
    public static class UnaryFunctions
    {
        /// <summary>
        /// Returns the same connection, so registrations can be chained.
        /// </summary>
        public static SqliteConnection AddIntervalAbs(SqliteConnection connection) => connection.Bind(new IntervalArithmeticAbs());

        public static SqliteConnection AddIntervalUnaryMinus(SqliteConnection connection) => connection.Bind(new IntervalArithmeticUnaryMinus());
    }
}
