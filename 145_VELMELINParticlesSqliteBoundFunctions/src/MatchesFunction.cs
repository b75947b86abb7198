using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.Matches;

namespace VELMELIN.Particles.SqliteBoundFunctions
{
    public static class MatchesFunction
    {
        /// <summary>
        /// matches(value, pattern): regular expression match; NULL value gives NULL.
        /// </summary>
        public static SqliteConnection AddMatches(SqliteConnection connection) => connection.Bind(new BindedMatches());
    }
}
