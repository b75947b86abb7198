using Autofac;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Data.Sqlite;
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Models;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper.Resources;
using VELMELIN.Tests;
using Xunit;

// The program's service locator (SimpleIoc.Default) is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELMELIN.WPF.Tests
{
    /// <summary>
    /// Opening a container from the step after the key and the licence: the test attaches the
    /// unencrypted test container itself, as OpenDatabaseFromFilePathEventHandler does, then runs the
    /// program's own steps: RegisterDatabase (what RegisterDatabaseEventHandler calls), the
    /// validation rules of LoadValidationsEventHandler and the filing indicator helper
    /// LoadReportsEventHandler registers.
    /// </summary>
    public sealed class ContainerTests : IDisposable
    {
        private readonly TestContainer _testContainer = new();
        private readonly ServiceLocatorHelper _serviceLocatorHelper = new();
        private readonly DatabaseOutput _databaseOutput;

        public ContainerTests()
        {
            SimpleIoc.Default.Reset();
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            _databaseOutput = Open(_testContainer.Path);
            // LoadNewContainerEventHandler names the validation container so; this container holds
            // the validation views itself.
            _databaseOutput.ValidationDatabaseName = "Validation.db";
            _serviceLocatorHelper.RegisterDatabase(_databaseOutput.Database, _databaseOutput.Net6Database);
        }

        internal static DatabaseOutput Open(string path)
        {
            IDatabase database = new SQLiteDatabase("Data Source=:memory:;Version=3;");
            database.ExecuteNonQuery("ATTACH DATABASE ? AS [Data]", path);

            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = ":memory:", Pooling = false }.ToString());
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "ATTACH DATABASE $path AS [Data]";
                command.Parameters.AddWithValue("$path", path);
                command.ExecuteNonQuery();
            }

            return new DatabaseOutput { Database = database, Net6Database = connection };
        }

        private T Resolve<T>() => _serviceLocatorHelper.GetInstance<T>();

        private IReport Report(int instanceID) => Resolve<IReportRepository>().GetAllReports().Single(x => x.InstanceID == instanceID);

        private long Count(string query, params object[] parameters) => _databaseOutput.Database.ExecuteScalar<long>(query, parameters);

        [Fact]
        public void OpeningAContainer_RegistersItsRepositoriesAndLoadsItsValidationRules()
        {
            var report = Report(200);
            var tables = Resolve<ITableRepository>().GetModuleTables(report.Module.Code);
            Assert.Equal(new[] { "T_01.01", "T_02.01" }, tables.Select(x => x.Code.ConceptCode).OrderBy(x => x));

            // The DDS structures of the report's tables, with the rows of its open table.
            var mapping = Resolve<IDDSMappingUtility>().GetMapping(report);
            Assert.Equal(2, mapping.Count);
            Assert.Equal(2, mapping.Values.Sum(repository => repository.Rows.Count()));

            new LoadValidationsEventHandler(new EventBus(log4net.LogManager.GetLogger(typeof(ContainerTests)))).Handle(new LoadValidationsEvent(_databaseOutput));
            Assert.Contains(Resolve<IValidationRulesRepository>().GetValidationRules(), rule => rule.Code == "v0002_m");
        }

        [Fact]
        public void ValidationRules_LoadWithARuleSettingsFileThatDidNotExistBefore()
        {
            // Real containers hold no rule settings: LoadNewContainerEventHandler attaches them from a
            // file that a fresh installation does not have yet. The test attaches a new file itself
            // (the program's attach needs the key), then runs the handler's next step.
            _databaseOutput.Database.ExecuteNonQuery("DROP TABLE [Data].ValidationRuleEnabledSetting");
            var path = Path.Combine(Path.GetTempPath(), $"velmelin-settings-{Guid.NewGuid():N}.db");
            var eventBus = new EventBus(log4net.LogManager.GetLogger(typeof(ContainerTests)));
            var handler = new LoadNewContainerEventHandler(eventBus);
            _databaseOutput.Database.ExecuteNonQuery("ATTACH DATABASE ? AS [ValidationRulesEnabledSettings]", path);
            handler.CreateValidationRuleEnabledSetting(_databaseOutput.Database);
            using (var command = _databaseOutput.Net6Database.CreateCommand())
            {
                command.CommandText = "ATTACH DATABASE $path AS [ValidationRulesEnabledSettings]";
                command.Parameters.AddWithValue("$path", path);
                command.ExecuteNonQuery();
            }
            handler.CreateValidationRuleEnabledSetting(_databaseOutput.Net6Database);

            try
            {
                new LoadValidationsEventHandler(eventBus).Handle(new LoadValidationsEvent(_databaseOutput));
                Assert.Equal(["v0001_m", "v0002_m", "v0003_m", "v0004_m"], Resolve<IValidationRulesRepository>().GetValidationRules().Select(x => x.Code).OrderBy(x => x));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Reports_AreCreatedEditedAndRemovedWithTheirData()
        {
            var reportRepository = Resolve<IReportRepository>();
            var module = Resolve<IModuleRepository>().GetAll().Single();

            // CreateNewReportFinishedEventHandler stores the report the properties window hands on.
            var created = reportRepository.CreateNewReport(new Report(-1, module, "New report", "http://standards.iso.org/iso/17442", "5299000000000000TS21", new DateTime(2024, 12, 31), "EUR"));
            Assert.True(created.InstanceID > 0);

            // EditReportPropertiesFinishedEventHandler stores the edited properties under the same ID.
            reportRepository.UpdateReport(new Report(created) { Name = "Renamed", Currency = "USD" });
            Assert.Equal(("Renamed", "USD"), (Report(created.InstanceID).Name, Report(created.InstanceID).Currency));

            // RemoveReportEventHandler deletes the report, then its rows through the DDS mapping (here
            // without the test container's cascade, which would remove them with the report).
            _databaseOutput.Database.ExecuteNonQuery("PRAGMA foreign_keys = OFF");
            var removed = Report(200);
            reportRepository.DeleteReport(removed);
            new RemoveReportEventHandler(null).RemoveReportRows(removed);

            Assert.DoesNotContain(reportRepository.GetAllReports(), x => x.InstanceID == 200);
            Assert.Equal(0, Count("SELECT count(*) FROM T__2__C WHERE INSTANCE = ?", 200));
            Assert.Equal(1, Count("SELECT count(*) FROM T__2__C WHERE INSTANCE = ?", 100));
        }

        [Fact]
        public void SavingATable_FilesItsFilingIndicatorWhileTheReportHasRowsInIt()
        {
            // Registered so by LoadReportsEventHandler; SaveTableEventHandler calls it after a save.
            var helper = new FilingIndicatorHelper(_databaseOutput.Database, new SolvencyTableToFilingIndicatorMappingProvider(_databaseOutput.Database));
            var codes = Resolve<ITableRepository>().GetModuleTables(Report(200).Module.Code).ToDictionary(x => x.Code.ConceptCode, x => (ICode)new Code(x.Code));
            long Indicators(int tableID) => Count("SELECT count(*) FROM dFilingIndicator WHERE InstanceID = 200 AND TableID = ? AND Filed = 1", tableID);

            helper.RecreateFilingIndicatorForTable(200, codes["T_01.01"]);
            helper.RecreateFilingIndicatorForTable(200, codes["T_02.01"]);
            Assert.Equal((0, 1), (Indicators(1), Indicators(2)));

            _databaseOutput.Database.ExecuteNonQuery("INSERT INTO T__1__C (PK_ID, INSTANCE) VALUES (?, ?)", 202, 200);
            _databaseOutput.Database.ExecuteNonQuery("DELETE FROM T__2__C WHERE INSTANCE = ?", 200);
            helper.RecreateFilingIndicatorForTable(200, codes["T_01.01"]);
            helper.RecreateFilingIndicatorForTable(200, codes["T_02.01"]);
            Assert.Equal((1, 0), (Indicators(1), Indicators(2)));
        }

        [Fact]
        public void AContainerThatCannotBeRead_FailsToRegister_AndTheLoadErrorStepReleasesAnUnregisteredOne()
        {
            _serviceLocatorHelper.UnregisterDatabase();
            _serviceLocatorHelper.Unregister<IDatabase>();

            // A path where no container is: SQLite attaches an empty database, and registering it
            // fails at once instead of when the user opens a table.
            var missingPath = Path.Combine(Path.GetTempPath(), $"velmelin-missing-{Guid.NewGuid():N}.db");
            var missing = Open(missingPath);
            Assert.ThrowsAny<Exception>(() => _serviceLocatorHelper.RegisterDatabase(missing.Database, missing.Net6Database));
            _serviceLocatorHelper.Unregister<IContainer>();
            _serviceLocatorHelper.Unregister<IDatabase>();
            missing.Database.Dispose();
            missing.Net6Database.Dispose();
            File.Delete(missingPath);

            // A container opened by a load that stopped before registering it is closed.
            var opened = Open(_testContainer.Path);
            new LoadDatabaseErrorEventHanlder().Handle(new LoadDatabaseErrorEvent(opened));
            opened.Net6Database.Dispose();
            Assert.ThrowsAny<ObjectDisposedException>(() => opened.Database.ExecuteNonQuery("SELECT 1"));
        }

        public void Dispose()
        {
            if (SimpleIoc.Default.IsRegistered<IContainer>())
            {
                _serviceLocatorHelper.UnregisterDatabase();
            }
            _databaseOutput.Database.Dispose();
            _databaseOutput.Net6Database.Dispose();
            SimpleIoc.Default.Reset();
            _testContainer.Dispose();
        }
    }
}
