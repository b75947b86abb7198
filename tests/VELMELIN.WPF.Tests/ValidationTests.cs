using System.Data;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.Particles.Validation.Engine.Validators;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Validation.RuleParser.Irony;
using VELMELIN.RTP.DDS.Helpers;
using VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers;
using VELMELIN.RTP.WPF.EventHandler;
using Xunit;
using ValidationResult = VELMELIN.RTP.WPF.Components.Validations.Controls.Models.ValidationResult;
using ParticlesReportRepository = VELMELIN.Particles.ReportRepository.IReportRepository;

namespace VELMELIN.WPF.Tests
{
    /// <summary>
    /// Validation in the program (P11) on report 100 and the rules of 070_validation.sql: a table
    /// validated through ValidateTableEventHandler, a result shown in its table through
    /// PresentValidationResultEventHandler's context filters, and the results exported.
    /// </summary>
    [Collection(ProgramCollection.Name)]
    public class ValidationTests
    {
        private readonly ProgramFixture _fixture;

        public ValidationTests(ProgramFixture fixture) => _fixture = fixture;

        private IReport Report100 => _fixture.Resolve<IReportRepository>().GetAllReports().Single(x => x.InstanceID == 100);

        private IValidationResultsRepository ValidateTable(OpenedTable table) => new ValidateTableEventHandler(_fixture.EventBus).ValidateTable(table);

        private static List<VELMELIN.Particles.Validation.Engine.Models.IValidationResult> All(IResultRepository repository) =>
            Enumerable.Range(0, repository.GetResults(0).PageCount).SelectMany(page => repository.GetResults(page).ValidationResults).ToList();

        [Fact]
        public void TableValidationRunsTheRulesOfTheTable()
        {
            var results = ValidateTable(new OpenedTable(_fixture, Report100, "T_01.01"));

            Assert.Equal("v0002_m", Assert.Single(All(results.FailedResultsRepository)).ValidationRule.Code);
            Assert.Equal("v0001_m", Assert.Single(All(results.PassedResultsRepository)).ValidationRule.Code);
        }

        [Fact]
        public void ResultContextLeadsToItsLineOfTheTable()
        {
            var table = new OpenedTable(_fixture, Report100, "T_02.01");
            var passed = Assert.Single(All(ValidateTable(table).PassedResultsRepository));
            var result = new ValidationResult(passed, null, new IronyParser());

            var context = Assert.Single(result.VariableContext);
            Assert.Equal(("T 02.01", "c0010", "L1"), (context.Key.Table, context.Key.Address.Single().ToString(), context.Value.Single()));

            // PresentValidationResultEventHandler: the context of the open row axis becomes a filter
            // of the table's lines.
            var handler = new PresentValidationResultEventHandler(_fixture.EventBus);
            var row = table.TableStructure.Rows.First();
            handler.MoveTableContextToFilters(table, result);
            var filter = Assert.Single(handler.PrepareDynamicValueFilters(row, result.Filters));
            var lines = new FilteringHelpers().GetFilteredRows([filter], table.CRTRepository.UnderlyingRepository);

            Assert.Equal("L1", filter.Value);
            Assert.Equal("L1", Assert.Single(lines)["7"]);
        }

        [Fact]
        public void FailedResultNamesItsTablesAndCells()
        {
            var failed = Assert.Single(All(ValidateTable(new OpenedTable(_fixture, Report100, "T_01.01")).FailedResultsRepository));
            // As the results grid wraps the results ValidationResultsUpdateEventHandler hands it.
            var result = new ValidationResult(failed, ValidationResultsDataGridViewModel._variableRegex, new IronyParser());

            Assert.Equal(["T_01.01", "T_02.01"], result.DTOTables.Select(x => x.Code.ConceptCode).OrderBy(x => x));
            Assert.Equal(["T_01.01: r0020 c0010, r0010 c0010", "T_02.01: c0020"],
                result.VariableScope.OrderBy(x => x.Key).Select(x => x.Key + ": " + string.Join(", ", x.Value.Select(v => string.Join(" ", v.Address)))));

            // The rule sums all lines of T_02.01, so its context filters none of them.
            var lines = new OpenedTable(_fixture, Report100, "T_02.01");
            var handler = new PresentValidationResultEventHandler(_fixture.EventBus);
            Assert.Empty(handler.MoveTableContextToFilters(lines, result));
            Assert.Empty(handler.PrepareDynamicValueFilters(lines.TableStructure.Rows.First(), result.Filters));
        }

        [Fact]
        public void ResultsAreExportedToAWorkbook()
        {
            var report = _fixture.Resolve<ParticlesReportRepository>().GetAllReports().Single(x => x.InstanceId == 100);
            var results = new ReportValidator(report, _fixture.Resolve<IDbConnection>(), _fixture.Resolve<ILogger<ReportValidator>>())
                .GetValidationResults(_fixture.Resolve<IValidationRulesRepository>());
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            try
            {
                // The export reads no scope, so no variable pattern is needed.
                new ExportValidationResultsEventHandler(_fixture.EventBus).SaveWorkbook(new ExportValidationResultsEvent(results, null, new IronyParser()), path);

                using var workbook = new XLWorkbook(path);
                var sheet = workbook.Worksheet("Validation Results");
                Assert.Equal(2, sheet.LastRowUsed().RowNumber());
                Assert.Equal(["Validation Code", "Tables", "Expression", "Difference"], new[] { 1, 3, 6, 9 }.Select(i => sheet.Cell(1, i).GetString()));
                Assert.Equal(["v0002_m", "T 01.01,T 02.01", "2500 = 1500.25 + 300"], new[] { 1, 3, 6 }.Select(i => sheet.Cell(2, i).GetString()));
                Assert.Equal(699.75, sheet.Cell(2, 9).GetDouble(), 6);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
