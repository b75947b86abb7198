using Microsoft.Data.Sqlite;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar;

namespace VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic
{
    public static class GetEiopaValueDecimal
    {
        /// <summary>
        /// intervalArithmeticGetValueDecimal(value, tableCode, dataType): the value as an interval
        /// JSON with the EIOPA tolerance for its data type and table.
        /// </summary>
        public static SqliteConnection AddGetValueDecimal(SqliteConnection connection) => connection.Bind(new IntervalArithmeticEIOPAGetValueDecimal());
    }
}
