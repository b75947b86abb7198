using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.LEI;

namespace VELMELIN.Particles.SqliteBoundFunctions.LEI
{
    public static class LeiFunctions
    {
        /// <summary>
        /// checkLEI(value): the mod-97 check digits of a LEI, "LEI/" prefix allowed.
        /// </summary>
        public static SqliteConnection AddCheckLei(SqliteConnection connection) => connection.Bind(new CheckLeiSQLiteFunction());

        /// <summary>
        /// hasLEIstructure(value): 18 letters or digits followed by 2 digits.
        /// </summary>
        public static SqliteConnection AddHasLeiStructure(SqliteConnection connection) => connection.Bind(new IsLeiSQLiteFunction());
    }
}
