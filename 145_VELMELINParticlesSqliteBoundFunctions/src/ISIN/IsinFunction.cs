using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.ISIN;

namespace VELMELIN.Particles.SqliteBoundFunctions.ISIN
{
    public static class IsinFunction
    {
        /// <summary>
        /// checkISIN(value): the check digit of an ISIN, "ISIN/" prefix allowed.
        /// </summary>
        public static SqliteConnection AddCheckIsin(SqliteConnection connection) => connection.Bind(new CheckIsinSQLiteFunction());

        /// <summary>
        /// hasISINstructure(value): two letters, nine letters or digits, one digit.
        /// </summary>
        public static SqliteConnection AddHasIsinStructure(SqliteConnection connection) => connection.Bind(new IsIsinSQLiteFunction());
    }
}
