using System.Data;
using Microsoft.Data.Sqlite;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.IntervalArithmetics;
using VELMELIN.Particles.SqliteBoundFunctions;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Aggregate;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Scalar;
using VELMELIN.Particles.SqliteBoundFunctions.ISIN;
using VELMELIN.Particles.SqliteBoundFunctions.LEI;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.Exp;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Aggregate;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.ISIN;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.LEI;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.Matches;
using Xunit;
using VELMELIN.Particles.WebAPI.Services.ValidationService.Helpers;

namespace VELMELIN.Tests.Validation
{
    /// <summary>
    /// The functions that the rules' precompiled SQL calls, bound as the web service binds them
    /// on System.Data.SQLite (057 DatabaseHelper) and as the WPF program binds them on
    /// Microsoft.Data.Sqlite (123 LoadNewContainerEventHandler.BindFunctions).
    /// </summary>
    public class BoundFunctionsTests
    {
        public static TheoryData<string> Providers => new TheoryData<string> { "System.Data.SQLite", "Microsoft.Data.Sqlite" };

        private static IDbConnection Open(string provider)
        {
            if (provider == "System.Data.SQLite")
            {
                var database = new SQLiteDatabase("Data Source=:memory:");
                new DatabaseHelper().BindValidationFunctions(database);
                return database.Connection;
            }

            var connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            return BindAsTheProgramDoes(connection);
        }

        /// <summary>The Microsoft.Data.Sqlite functions 123's LoadNewContainerEventHandler binds.</summary>
        internal static SqliteConnection BindAsTheProgramDoes(SqliteConnection connection)
        {
            foreach (var add in new Func<SqliteConnection, SqliteConnection>[]
            {
                MatchesFunction.AddMatches, IsinFunction.AddCheckIsin, IsinFunction.AddHasIsinStructure, LeiFunctions.AddCheckLei,
                LeiFunctions.AddHasLeiStructure, UnaryFunctions.AddIntervalAbs, AggregateFunctions.AddIntervalSum,
                BinaryFunctions.AddIntervalAdd, BinaryFunctions.AddIntervalDivide, BinaryFunctions.AddIntervalEqual,
                BinaryFunctions.AddIntervalGreater, BinaryFunctions.AddIntervalGreaterOrEqual, BinaryFunctions.AddIntervalLess,
                BinaryFunctions.AddIntervalLessOrEqual, BinaryFunctions.AddIntervalMultiply, BinaryFunctions.AddIntervalSubtract,
                UnaryFunctions.AddIntervalUnaryMinus, ExpFunction.AddExpFunction, GetEiopaValueDecimal.AddGetValueDecimal,
                AggregateFunctions.AddIntervalTotal, AggregateFunctions.AddIntervalMax, AggregateFunctions.AddIntervalMax,
                ParamsFunctions.AddIntervalMax, AggregateFunctions.AddIntervalMin, ParamsFunctions.AddIntervalMin
            })
            {
                connection = add(connection);
            }
            return connection;
        }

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

        [Theory]
        [MemberData(nameof(Providers))]
        public void Interval_sum_equals_a_total_within_the_summed_tolerances(string provider)
        {
            using var connection = Open(provider);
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

        [Theory]
        [MemberData(nameof(Providers))]
        public void Lei_isin_matches_and_exp_checks(string provider)
        {
            using var connection = Open(provider);
            var row = Row(connection,
                "SELECT checkLEI(@LEI), checkLEI(@BADLEI), hasLEIstructure(@LEI), hasLEIstructure(@ISIN), " +
                "checkISIN(@ISIN), checkISIN(@BADISIN), hasISINstructure(@ISIN), hasISINstructure(@LEI), " +
                "matches(@ISIN, '^ISIN/US'), Exp(8, 2, 3), matches(NULL, 'x'), intervalArithmeticAbs(NULL)",
                ("@LEI", "LEI/5493001KJTIIGC8Y1R12"), ("@BADLEI", "5493001KJTIIGC8Y1R13"),
                ("@ISIN", "ISIN/US0378331005"), ("@BADISIN", "US0378331006"));

            Assert.Equal(new long[] { 1, 0, 1, 0, 1, 0, 1, 0, 1 }, row.Take(9).Select(Convert.ToInt64));
            Assert.Equal(4.0, Convert.ToDouble(row[9]), 9);
            // NULL reaches the functions as in the web service on both providers.
            Assert.Equal(DBNull.Value, row[10]);
            Assert.Equal(DBNull.Value, row[11]);
        }
    }
}
