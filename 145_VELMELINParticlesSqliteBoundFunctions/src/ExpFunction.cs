using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.Exp;

namespace VELMELIN.Particles.SqliteBoundFunctions
{
    public static class ExpFunction
    {
        /// <summary>
        /// Exp(a, b, c) = a^(b/c) on plain numbers; any NULL gives NULL.
        /// </summary>
        public static SqliteConnection AddExpFunction(SqliteConnection connection) => connection.Bind(new ArithmeticExp());
    }
}
