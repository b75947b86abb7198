using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar;

namespace VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Scalar
{
    /// <summary>
    /// Row-wise Max/Min over any number of interval JSON arguments; they share their names with
    /// the one-argument aggregates, and SQLite tells them apart by the argument count.
    /// </summary>
    public static class ParamsFunctions
    {
        public static SqliteConnection AddIntervalMax(SqliteConnection connection) => connection.Bind(new IntervalArithmeticMaxScalar());

        public static SqliteConnection AddIntervalMin(SqliteConnection connection) => connection.Bind(new IntervalArithmeticMinScalar());
    }
}
