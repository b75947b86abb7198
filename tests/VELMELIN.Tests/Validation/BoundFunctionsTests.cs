using System.Data;
using VELMELIN.IntervalArithmetics;
using Xunit;

namespace VELMELIN.Tests.Validation
{
    /// <summary>
    /// The functions that the rules' precompiled SQL calls, bound on the connection of
    /// <see cref="Open"/>: here as the web service binds them on System.Data.SQLite (057
    /// DatabaseHelper); the WPF tests link this file and bind them as the program does on
    /// Microsoft.Data.Sqlite (123 LoadNewContainerEventHandler.BindFunctions).
    /// </summary>
    public partial class BoundFunctionsTests
    {
        private static partial IDbConnection Open();

        private static object[] Row(IDbConnection connection, string sql, params (string Name, object Value)[] parameters)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var (name, value) in parameters)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = value;
                command.Parameters.Add(parameter);
            }
            using var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            return row;
        }

        private const string SumRule =
            "SELECT intervalArithmeticEqual(intervalArithmeticSum(intervalArithmeticGetValueDecimal(Value, 'S.02.01.01', 'Monetary')), " +
            "intervalArithmeticGetValueDecimal(@TOTAL, 'S.02.01.01', 'Monetary')), " +
            "intervalArithmeticMax(intervalArithmeticGetValueDecimal(Value, 'S.02.01.01', 'Monetary')), " +
            "intervalArithmeticMax(intervalArithmeticGetValueDecimal(@TOTAL, 'S.02.01.01', 'Monetary'), intervalArithmeticGetValueDecimal(1, 'S.02.01.01', 'Monetary')) " +
            "FROM F WHERE InstanceID = @INSTANCE";

        [Fact]
        public void Interval_sum_equals_a_total_within_the_summed_tolerances()
        {
            using var connection = Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE F(InstanceID INTEGER, Value REAL); INSERT INTO F VALUES (1, 100.4), (1, 200.3), (1, 300.9);";
                command.ExecuteNonQuery();
            }

            // EIOPA monetary values under 1000 are ±5: three terms and the total allow 20 apart.
            var near = Row(connection, SumRule, ("@TOTAL", 620.0), ("@INSTANCE", 1));
            Assert.Equal(1L, Convert.ToInt64(near[0]));
            Assert.Equal(300.9, Interval.FromJSON((string)near[1]).Value);
            Assert.Equal(620.0, Interval.FromJSON((string)near[2]).Value);
            Assert.Equal(0L, Convert.ToInt64(Row(connection, SumRule, ("@TOTAL", 622.0), ("@INSTANCE", 1))[0]));

            // A report without values gives NULL, not a failed comparison.
            var none = Row(connection, SumRule, ("@TOTAL", 0.0), ("@INSTANCE", 2));
            Assert.All(none.Take(2), v => Assert.Equal(DBNull.Value, v));
        }

        [Fact]
        public void Lei_isin_matches_and_exp_checks()
        {
            using var connection = Open();
            var row = Row(connection,
                "SELECT checkLEI(@LEI), checkLEI(@BADLEI), hasLEIstructure(@LEI), hasLEIstructure(@ISIN), " +
                "checkISIN(@ISIN), checkISIN(@BADISIN), hasISINstructure(@ISIN), hasISINstructure(@LEI), " +
                "matches(@ISIN, '^ISIN/US'), Exp(8, 2, 3), matches(NULL, 'x'), intervalArithmeticAbs(NULL), " +
                "checkLEI(NULL), hasLEIstructure(NULL), checkISIN(NULL), hasISINstructure(NULL)",
                ("@LEI", "LEI/5493001KJTIIGC8Y1R12"), ("@BADLEI", "5493001KJTIIGC8Y1R13"),
                ("@ISIN", "ISIN/US0378331005"), ("@BADISIN", "US0378331006"));

            Assert.Equal(new long[] { 1, 0, 1, 0, 1, 0, 1, 0, 1 }, row.Take(9).Select(Convert.ToInt64));
            // The LEI structure is the whole value, not a run of 20 characters inside a longer one.
            Assert.Equal(0L, Convert.ToInt64(Row(connection, "SELECT hasLEIstructure(@V)", ("@V", "X5493001KJTIIGC8Y1R12"))[0]));
            Assert.Equal(4.0, Convert.ToDouble(row[9]), 9);
            // NULL reaches the functions as in the web service.
            Assert.All(row.Skip(10), v => Assert.Equal(DBNull.Value, v));
        }
    }
}
