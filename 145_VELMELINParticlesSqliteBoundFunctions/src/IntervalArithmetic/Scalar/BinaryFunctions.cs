/*
 * Static helpers, not extension methods, that each create one interval function object from the
 * RTK validation library and bind it to the given connection, returning the SqliteConnection from
 * Bind so calls can be chained. A connection gets only the functions it is given, so SQL using a
 * function needs the matching call on that connection first.
 */
using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar;

namespace VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Scalar
{
    /// <summary>
    /// Arithmetic and comparisons of interval JSON values within their tolerances; any NULL gives
    /// NULL. Add takes any number of arguments, as in the web service.
    /// </summary>
    public static class BinaryFunctions
    {
        /// <summary>
        /// A new function object is created per call, so binding to two connections gives each its
        /// own instance.
        /// </summary>
        public static SqliteConnection AddIntervalAdd(SqliteConnection connection) => connection.Bind(new IntervalArithmeticAdd());

        public static SqliteConnection AddIntervalDivide(SqliteConnection connection) => connection.Bind(new IntervalArithmeticDivide());

        public static SqliteConnection AddIntervalEqual(SqliteConnection connection) => connection.Bind(new IntervalArithmeticEqual());

        public static SqliteConnection AddIntervalGreater(SqliteConnection connection) => connection.Bind(new IntervalArithmeticGreater());

        public static SqliteConnection AddIntervalGreaterOrEqual(SqliteConnection connection) => connection.Bind(new IntervalArithmeticGreaterEqual());

        public static SqliteConnection AddIntervalLess(SqliteConnection connection) => connection.Bind(new IntervalArithmeticLess());

        public static SqliteConnection AddIntervalLessOrEqual(SqliteConnection connection) => connection.Bind(new IntervalArithmeticLessEqual());

        public static SqliteConnection AddIntervalMultiply(SqliteConnection connection) => connection.Bind(new IntervalArithmeticMultiply());

        public static SqliteConnection AddIntervalSubtract(SqliteConnection connection) => connection.Bind(new IntervalArithmeticSubtract());
    }
}
