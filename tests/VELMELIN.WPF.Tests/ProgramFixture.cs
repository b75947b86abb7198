using CommonServiceLocator;
using Microsoft.Data.Sqlite;
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.Particles.SqliteBoundFunctions;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Aggregate;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Scalar;
using VELMELIN.Particles.SqliteBoundFunctions.ISIN;
using VELMELIN.Particles.SqliteBoundFunctions.LEI;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper.Resources;
using VELMELIN.Tests;
using Xunit;

namespace VELMELIN.WPF.Tests
{
    /// <summary>
    /// The program started as App starts it (without a window), then the test container opened as its
    /// container orchestration opens one, from the step after the licence check: the unencrypted
    /// container attached as [Data] to both connections, the rule functions bound
    /// (LoadNewContainerEventHandler), RegisterDatabase, the rules repository
    /// (LoadValidationsEventHandler) and the filing indicator helper (LoadReportsEventHandler).
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        private readonly TestContainer _testContainer = new();

        public ProgramFixture()
        {
            EventBus = StartupRegistration.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".settings.json"));

            Database = new SQLiteDatabase("Data Source=:memory:;Version=3;");
            Database.ExecuteNonQuery("ATTACH DATABASE ? AS [Data]", _testContainer.Path);

            Connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = ":memory:", Pooling = false }.ToString());
            Connection.Open();
            using (var command = Connection.CreateCommand())
            {
                command.CommandText = "ATTACH DATABASE $path AS [Data]";
                command.Parameters.AddWithValue("$path", _testContainer.Path);
                command.ExecuteNonQuery();
            }

            foreach (var add in new Func<SqliteConnection, SqliteConnection>[]
            {
                MatchesFunction.AddMatches, IsinFunction.AddCheckIsin, IsinFunction.AddHasIsinStructure, LeiFunctions.AddCheckLei,
                LeiFunctions.AddHasLeiStructure, UnaryFunctions.AddIntervalAbs, AggregateFunctions.AddIntervalSum,
                BinaryFunctions.AddIntervalAdd, BinaryFunctions.AddIntervalDivide, BinaryFunctions.AddIntervalEqual,
                BinaryFunctions.AddIntervalGreater, BinaryFunctions.AddIntervalGreaterOrEqual, BinaryFunctions.AddIntervalLess,
                BinaryFunctions.AddIntervalLessOrEqual, BinaryFunctions.AddIntervalMultiply, BinaryFunctions.AddIntervalSubtract,
                UnaryFunctions.AddIntervalUnaryMinus, ExpFunction.AddExpFunction, GetEiopaValueDecimal.AddGetValueDecimal,
                AggregateFunctions.AddIntervalTotal, AggregateFunctions.AddIntervalMax, ParamsFunctions.AddIntervalMax,
                AggregateFunctions.AddIntervalMin, ParamsFunctions.AddIntervalMin
            })
            {
                add(Connection);
            }

            var helper = new ServiceLocatorHelper();
            helper.RegisterDatabase(Database, Connection);

            var databases = new DatabaseOutput { Database = Database, Net6Database = Connection, ValidationDatabaseName = "Validation.db" };
            new LoadValidationsEventHandler(EventBus).Handle(new LoadValidationsEvent(databases));
            helper.Register(() => new FilingIndicatorHelper(Database, new SolvencyTableToFilingIndicatorMappingProvider(Database)));
        }

        public IEventBus EventBus { get; }

        public IDatabase Database { get; }

        public SqliteConnection Connection { get; }

        public T Resolve<T>() => new ServiceLocatorHelper().GetInstance<T>();

        public void Dispose()
        {
            new ServiceLocatorHelper().UnregisterDatabase();
            Connection.Dispose();
            _testContainer.Dispose();
        }
    }

    /// <summary>
    /// The program starts once per process (its registrations go to the one SimpleIoc), so every test
    /// class of it shares one fixture.
    /// </summary>
    [CollectionDefinition(Name)]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
        public const string Name = "Program";
    }
}
