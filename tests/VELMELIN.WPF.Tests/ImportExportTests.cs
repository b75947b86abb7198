using Autofac;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import.ReportUtility;
using VELMELIN.Particles.ProgressReporting;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Models;
using VELMELIN.RTK.WPF.ImportExport.Helpers.QuickExcelReader;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models.Import.Net6;
using VELMELIN.RTK.WPF.ImportExport.Models.Net6;
using VELMELIN.RTK.WPF.ImportExport.ViewModels;
using VELMELIN.RTK.WPF.ImportExport.ViewModels.Controls;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Components.ReportManagement.Controls.ViewModels;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using VELMELIN.Tests;
using VELMELIN.Tests.Excel;
using Xunit;

namespace VELMELIN.WPF.Tests
{
    /// <summary>
    /// Import, export, a report's filing indicators and the sample report as
    /// the program runs them once its wizard or window has the user's choices: the work of 102's
    /// ExportProgressViewModel and ImportProgressViewModel, its filing indicator selector, 123's
    /// sample report window and handler, on the registrations of RegisterDatabase over the test
    /// container (opened as in ContainerTests), with the taxonomy's Visual Excel template stored in it.
    /// </summary>
    public sealed class ImportExportTests : IDisposable
    {
        private readonly TestContainer _testContainer = new();
        private readonly ServiceLocatorHelper _serviceLocatorHelper = new();
        private readonly DatabaseOutput _databaseOutput;
        private readonly string _folder = Directory.CreateTempSubdirectory("velmelin-export-").FullName;

        public ImportExportTests()
        {
            using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _testContainer.Path, Pooling = false }.ToString()))
            {
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = "UPDATE mTaxonomy SET ExcelTemplate = $template";
                command.Parameters.AddWithValue("$template", VisualExcelTemplate.Build());
                command.ExecuteNonQuery();
            }

            SimpleIoc.Default.Reset();
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            _databaseOutput = ContainerTests.Open(_testContainer.Path);
            _serviceLocatorHelper.RegisterDatabase(_databaseOutput.Database, _databaseOutput.Net6Database);
        }

        private T Resolve<T>() => _serviceLocatorHelper.GetInstance<T>();

        private IReport Report(int instanceID) => Resolve<IReportRepository>().GetAllReports().Single(x => x.InstanceID == instanceID);

        /// <summary>
        /// A report's stored data, one line per table row ("table: column=value, ..."), sorted.
        /// </summary>
        private IEnumerable<string> Values(IReport report) => Resolve<IDDSMappingUtility>().GetMapping(report)
            .SelectMany(table => table.Value.Rows.Select(row => table.Key.TableCode.Code + ": " + string.Join(", ",
                table.Value.GetColums().Where(column => row[column] != null).Select(column => $"{column}={row[column]}").Order())))
            .Order().ToList();

        private IEnumerable<string> FilingIndicators(IReport report) => Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(report)
            .Select(x => $"{x.XBRLFilingIndicator} {x.IsReported} {x.IsFiled}").Order().ToList();

        // 102's FileFormat needs 108's MessageProvider, whose messages hold a WinForms type: it
        // cannot be made here, so the formats chosen in the wizard stand here by their type alone.
        private sealed record Format(FormatType Type) : IFileFormat
        {
            public string FileExtensions => null;
            public string FullName => null;
            public string Name => null;
            public bool IsAvailable => true;
        }

        private static string Extension(FormatType type) => type switch { FormatType.XBRL => ".xbrl", FormatType.XBRLCSV => ".zip", _ => ".xlsx" };

        /// <summary>
        /// The wizard's export: all tables of the report (the tables page checks them all) and, for
        /// XBRL, its filing indicators as the filing indicator page gives them.
        /// </summary>
        private (string Path, List<string> Steps) Export(IReport report, FormatType type)
        {
            var path = Path.Combine(_folder, type + Extension(type));
            var steps = new List<string>();
            ExportProgressViewModel.Export(report, Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(report), new Format(type), Resolve<IDDSMappingUtility>().GetMapping(report), path,
                _serviceLocatorHelper.Container, null, null, providers => providers.ToList().ForEach(x => x.OnNextStep += (sender, e) => steps.Add(e.NextStep?.Name)));
            return (path, steps);
        }

        // The program's names of the formats (123's export and import lists); the datapoint list is
        // offered by neither list, so it goes by 102's name.
        [Theory]
        [InlineData(FormatType.Xbrl, FormatType.FullXbrlInstance)]
        [InlineData(FormatType.XbrlCsv, FormatType.SimpleXbrlInstance)]
        [InlineData(FormatType.DPL, FormatType.DPL)]
        [InlineData(FormatType.VisualExcel, FormatType.ExcelConvention)]
        public void ExportedSampleReport_IsImportedIntoANewReportWithTheSameDataAndFilingIndicators(FormatType exportType, FormatType importType)
        {
            var sample = Report(100);
            var (path, exportSteps) = Export(sample, exportType);

            // The report the wizard's properties page gives; the Excel formats import into the
            // tables chosen, all of them here.
            var wizardReport = new Report(-1, sample.Module, "Imported", sample.Scheme, sample.Identifier, sample.Date, sample.Currency);
            // The file may still be open in the program that wrote it.
            using var heldOpen = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            Assert.True(ImportProgressViewModel.Import(_serviceLocatorHelper.Container, wizardReport, Resolve<IReportRepository>(), new Format(importType),
                Resolve<IDDSMappingUtility>().GetMapping, path, new EventBus(log4net.LogManager.GetLogger(GetType())), Resolve<IFilingIndicatorRepository>(), providers => { }, (exception, report) => throw exception));

            var target = Resolve<IReportRepository>().GetAllReports().Single(x => x.Name == "Imported");
            Assert.Equal(Values(sample), Values(target));
            Assert.NotEmpty(Values(target));
            Assert.Equal(FilingIndicators(sample), FilingIndicators(target));
            Assert.Equal(new[] { "ExporterProvider", "", "PreparingExporterStep", "PreparingData", "Exporting", "ExportFinished", null }, exportSteps);
        }

        private sealed class Integrator(ILifetimeScope lifetimeScope) : Net6ComponentIntegrator(lifetimeScope)
        {
            public override IEnumerable<Step> GetSteps() => [];

            public ILifetimeScope BeginLifetimeScope() => LifetimeScope.BeginLifetimeScope(builder => GetContainerBuilderWithLogger(builder));
        }

        [Fact]
        public void LibrariesLogEntries_BecomeTheImportersAndExportersNotifications()
        {
            var integrator = new Integrator(_serviceLocatorHelper.Container);
            var notifications = new List<string>();
            integrator.OnStepProgress += (sender, e) => notifications.Add($"progress {e.CurrentStepProgress}/{e.OverallStepProgress}");
            integrator.OnInfo += (sender, e) => notifications.Add("info " + e.Message);
            integrator.OnWarning += (sender, e) => notifications.Add("warning " + e.Message);
            integrator.OnError += (sender, e) => notifications.Add("error " + e.Message);

            using (var lifetimeScope = integrator.BeginLifetimeScope())
            {
                var logger = lifetimeScope.Resolve<ILogger<ImportExportTests>>();
                logger.LogProgressIfEnabled(() => new CountProgress(3, 8, Status.InProgress, "Importing tables."));
                logger.LogProgressIfEnabled(() => new PercentageProgress(37.5, Status.InProgress, "Writing."));
                logger.LogProgressIfEnabled(() => new Progress(Status.Completed, "Reading facts."));
                // Per-fact progress is logged for debugging only.
                logger.LogProgressIfEnabled(() => new CountProgress(1, 500, Status.InProgress, "Importing fact."), true);
                logger.LogInformation("Plain entry.");
                logger.LogWarning("Row skipped.");
                logger.LogError("Table failed.");
            }

            Assert.Equal(new[] { "progress 3/8", "progress 37/100", "info Completed: Reading facts.", "warning Row skipped.", "error Table failed." }, notifications);
        }

        [Fact]
        public void ExportedFiles_GiveTheWizardTheirModuleDateAndEntity()
        {
            var sample = Report(100);
            var expected = ("MOD", sample.Date, sample.Identifier, sample.Scheme);

            // XBRLImporterHelper
            var xbrl = new XBRLReportUtility(Export(sample, FormatType.XBRL).Path, Resolve<IModuleRepository>(), Resolve<IDatabase>());
            var xbrlEntity = xbrl.GetEntityIdentifier();
            Assert.Equal(expected, (xbrl.GetModule().Code.ConceptCode, xbrl.GetReportDate(), xbrlEntity.Identifier, xbrlEntity.Scheme));

            // XbrlCsvImporterHelper
            using (var lifetimeScope = new XbrlCsvImporterHelper().CreateHelperLifetimeScope(_serviceLocatorHelper.Container))
            using (var xbrlCsv = lifetimeScope.Resolve<IXbrlCsvReportUtilityFactory>().CreateUtilityForReport(Export(sample, FormatType.XBRLCSV).Path))
            {
                var xbrlCsvEntity = xbrlCsv.GetEntityIdentifier();
                Assert.Equal(expected, (xbrlCsv.GetModule().ModuleCode.BusinessCode, xbrlCsv.GetReportDate(), xbrlCsvEntity.Identifier, xbrlCsvEntity.Scheme));
            }

            // DPLImporterHelper and VisualExcelImporterHelper
            foreach (var type in new[] { FormatType.DPL, FormatType.VisualExcel })
            {
                using var excel = new QuickReportPropertiesReader(Resolve<IModuleRepository>(), Export(sample, type).Path);
                Assert.Equal(expected, (excel.GetModule().Value.Code.ConceptCode, excel.GetPeriod().Value, excel.GetIdentifier().Value, excel.GetIdentifierSchema().Value));
            }
        }

        [Fact]
        public void FilingIndicatorsWindow_SavesTheIndicatorsAsTicked()
        {
            // What FilingIndicatorSettingsWindow's selector holds for report 200 (T_02.01 filed, T_01.01
            // with no indicator); Save ticks T_01.01 and unticks T_02.01.
            var repository = Resolve<IFilingIndicatorRepository>();
            var selector = new FilingIndicatorSelectorViewModel(Report(200), repository);
            VELMELIN.RTK.WPF.ImportExport.Models.FilingIndicator Row(string table) =>
                (VELMELIN.RTK.WPF.ImportExport.Models.FilingIndicator)selector.FilingIndicators.Single(x => x.Table.Code.ConceptCode == table);
            Row("T_01.01").IsReported = true;
            Row("T_02.01").IsReported = false;
            selector.SaveFilingIndicators();

            Assert.Equal(new[] { ("T_01.01", true, true), ("T_02.01", false, false) },
                repository.GetFilingIndicatorsForReport(Report(200)).Select(x => (x.Table.Code.ConceptCode, x.IsReported, x.IsFiled)).OrderBy(x => x.ConceptCode));
        }

        [Fact]
        public void SampleReportWindow_CreatesAReportWithValuesOfTheirTypesInEveryTable()
        {
            // The window as it opens, with a currency the container lacks: the generator takes EUR.
            var window = new SampleInstanceGeneratorViewModel(Resolve<IModuleRepository>().GetAll(), [new VELMELIN.RTP.Settings.Models.EntityIdentifier("5299000000000000TS31", "http://standards.iso.org/iso/17442")], [], "GBP", null);
            new CreateSampleReportEventHandler(null).Handle(new CreateSampleReportEvent(window.Configuration()));

            var report = Resolve<IReportRepository>().GetAllReports().Single(x => x.Name == window.ReportName);
            Assert.Equal(("5299000000000000TS31", "EUR"), (report.Identifier, report.Currency));
            Assert.All(FilingIndicators(report), x => Assert.EndsWith("True True", x));
            var rows = Resolve<IDDSMappingUtility>().GetMapping(report).ToDictionary(x => x.Key.TableCode.Code, x => x.Value.Rows.ToList());
            // The closed table gets one row: the monetary column (1) within the decimal range, the
            // percentage (2) within its own.
            var row = Assert.Single(rows["T_01.01"]);
            foreach (var cell in new[] { "1_3", "1_4", "2_3" })
                Assert.InRange(Convert.ToDouble(row[cell]), 0, cell[0] == '1' ? 1000000 : 1);
            // The open table gets its lines with distinct keys (7); the enumeration (6) holds a member
            // of its hierarchy (x0, x1, x2).
            Assert.Equal(window.OpenTableRows, rows["T_02.01"].Select(x => x["7"]).Distinct().Count());
            Assert.All(rows["T_02.01"], x => Assert.InRange(Convert.ToInt32(x["6"]), 4, 6));
        }

        public void Dispose()
        {
            _serviceLocatorHelper.UnregisterDatabase();
            _databaseOutput.Database.Dispose();
            _databaseOutput.Net6Database.Dispose();
            SimpleIoc.Default.Reset();
            _testContainer.Dispose();
            Directory.Delete(_folder, true);
        }
    }
}
