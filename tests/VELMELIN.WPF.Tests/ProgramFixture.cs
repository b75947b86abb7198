using Microsoft.Data.Sqlite;
using VELMELIN.DAL.Connector;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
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

            // The attach of OpenDatabaseFromFilePathEventHandler, without the key.
            var databases = ContainerTests.Open(_testContainer.Path);
            databases.ValidationDatabaseName = "Validation.db";
            (Database, Connection) = (databases.Database, databases.Net6Database);

            new LoadNewContainerEventHandler(EventBus).BindFunctions(Connection);

            var helper = new ServiceLocatorHelper();
            helper.RegisterDatabase(Database, Connection);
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
