/*
 * Runs the program's validation handlers against report 100 of the shared test container, through
 * the fixture's service locator and event bus. Small helpers look up the reports and rules
 * repositories from the locator, run a whole report or one opened table through the validate
 * handlers, and read every page of a result repository. Tests that change shared state, a created
 * report or a disabled rule, undo it in a finally block, because every class in the program
 * collection uses the same container.
 */
using ClosedXML.Excel;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ReportRepository.SQLite.Models;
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
    /// Validation in the program on report 100 and the rules of 070_validation.sql: the report
    /// validated through ValidateReportEventHandler and a table through ValidateTableEventHandler,
    /// rules disabled, results paged and filtered as the results grid reads them, a result shown in
    /// its table through PresentValidationResultEventHandler's context filters, and the results
    /// exported.
    /// </summary>
    [Collection(ProgramCollection.Name)]
    public class ValidationTests
    {
        private readonly ProgramFixture _fixture;

        public ValidationTests(ProgramFixture fixture) => _fixture = fixture;

        private IReport Report100 => _fixture.Resolve<IReportRepository>().GetAllReports().Single(x => x.InstanceID == 100);

        private IValidationRulesRepository Rules => _fixture.Resolve<IValidationRulesRepository>();

        /// <summary>
        /// The rules side keys reports by InstanceId through its own report repository, apart from
        /// the IReport used elsewhere.
        /// </summary>
        private VELMELIN.Particles.ReportRepository.IReport RulesReport(int instanceID) =>
            _fixture.Resolve<ParticlesReportRepository>().GetAllReports().Single(x => x.InstanceId == instanceID);

        private IValidationResultsRepository ValidateReport(int instanceID) => new ValidateReportEventHandler(_fixture.EventBus).ValidateReport(instanceID);

        private IValidationResultsRepository ValidateTable(OpenedTable table) => new ValidateTableEventHandler(_fixture.EventBus).ValidateTable(table);

        /// <summary>
        /// Page 0 is read first only to learn PageCount; with a count of 0 the range is empty and
        /// the list comes back empty, though page 0 was still fetched.
        /// </summary>
        private static List<VELMELIN.Particles.Validation.Engine.Models.IValidationResult> All(IResultRepository repository) =>
            Enumerable.Range(0, repository.GetResults(0).PageCount).SelectMany(page => repository.GetResults(page).ValidationResults).ToList();

        [Fact]
        public void ReportValidationGivesTheFailingRuleAndThePassingOnes()
        {
            // v0004_m runs too: its SQL fails, and it is logged and skipped.
            Assert.Contains("v0004_m", Rules.GetValidationRules(RulesReport(100)).Select(x => x.Code));
            var results = ValidateReport(100);

            var failed = Assert.Single(All(results.FailedResultsRepository));
            Assert.Equal(("v0002_m", "2500 = 1500.25 + 300"), (failed.ValidationRule.Code, failed.Expression));
            // The right side is the sum in the expression, 1500.25 + 300 = 1800.25, which differs
            // from the left side 2500, so the rule fails.
            Assert.Equal((2500.0, 1800.25), (failed.LeftSide, failed.RightSide));
            Assert.Equal((100, 1), (failed.InstanceID, failed.EvaluationIndex));
            Assert.Equal("The second row must equal the first plus the lines of T 02.01.", failed.ValidationRule.ErrorMessage);
            Assert.Equal(["T 01.01", "T 02.01"], failed.ValidationRule.Tables.Select(x => x.TableCode.BusinessCode).Order());

            var passed = All(results.PassedResultsRepository).ToDictionary(x => x.ValidationRule.Code);
            // The passed list holds just these two codes, so v0004_m, whose SQL fails, appears in
            // neither list.
            Assert.Equal(["v0001_m", "v0003_m"], passed.Keys.Order());
            Assert.Equal("{t:T 02.01, x:c0010}=\"L1\"", passed["v0003_m"].Context);
            Assert.Equal("Warning", passed["v0003_m"].ValidationRule.Severity);
        }

        [Fact]
        public void RuleWithAPrerequisiteIsLeftOutForAReportWhoseTableIsNotFiled()
        {
            var reports = _fixture.Resolve<IReportRepository>();
            var module = _fixture.Resolve<IModuleRepository>().GetAll().Single();
            var report = reports.CreateNewReport(new Report(-1, module, "Unfiled", "http://standards.iso.org/iso/17442", "5299000000000000TS03", new DateTime(2024, 12, 31), "EUR"));
            try
            {
                var results = ValidateReport(report.InstanceID);
                // The new report's rule list lacks v0003_m, while the other three still apply to
                // it.
                Assert.Equal(["v0001_m", "v0002_m", "v0004_m"], Rules.GetValidationRules(RulesReport(report.InstanceID)).Select(x => x.Code).Order());
                // Even the rules that do apply yield no result, failed or passed, for this empty
                // report.
                Assert.False(results.FailedResultsRepository.HasResults || results.PassedResultsRepository.HasResults);
            }
            finally
            {
                // Deleted even when an assert fails, since the container is shared by the whole
                // collection.
                reports.DeleteReport(report);
            }
        }

        [Fact]
        public void TableValidationRunsTheRulesOfTheTableAndLeavesTheReportResults()
        {
            var reportResults = ValidateReport(100);
            var results = ValidateTable(new OpenedTable(_fixture, Report100, "T_01.01"));

            Assert.Equal("v0002_m", Assert.Single(All(results.FailedResultsRepository)).ValidationRule.Code);
            // For T_01.01 only v0002_m and v0001_m give results, and v0003_m, whose context names
            // T 02.01, gives none.
            Assert.Equal("v0001_m", Assert.Single(All(results.PassedResultsRepository)).ValidationRule.Code);
            // The earlier report run still holds its two passed results, so validating a table
            // leaves an existing report result set unchanged.
            Assert.Equal(2, All(reportResults.PassedResultsRepository).Count);
        }

        [Fact]
        public void DisabledRuleIsSkippedUntilEnabledAgain()
        {
            var rule = Rules.GetValidationRules().Single(x => x.Code == "v0002_m");
            try
            {
                var disabled = Rules.UpdateIsEnabled(rule, false);
                Assert.False(disabled.IsEnabled);
                // Only IsEnabled changes; DefaultIsEnabled stays true, so the default and current
                // state can be told apart.
                Assert.True(disabled.DefaultIsEnabled);
                Assert.False(Rules.GetValidationRules().Single(x => x.Code == "v0002_m").IsEnabled);
                // With v0002_m, the only failing rule of report 100, disabled, the report has no
                // failed result.
                Assert.False(ValidateReport(100).FailedResultsRepository.HasResults);
            }
            finally
            {
                // Restored in finally because the rules store is shared; other tests expect
                // v0002_m to fail on report 100.
                Rules.UpdateIsEnabled(rule, true);
            }
            Assert.True(ValidateReport(100).FailedResultsRepository.HasResults);
        }

        [Fact]
        public void ResultsArePagedAndFiltered()
        {
            var passed = ValidateReport(100).PassedResultsRepository;

            var page = passed.GetResults(0);
            // Both passed results fit on page 0, so there is one page, numbered from 0.
            Assert.Equal((0, 1, 2), (page.PageNumber, page.PageCount, page.ValidationResults.Count()));
            // Asking past the last page returns an empty page rather than throwing.
            Assert.Empty(passed.GetResults(1).ValidationResults);

            // The filter searches the stored columns and the rule's error message.
            Assert.Equal("v0003_m", Assert.Single(passed.FilterResults("L1", 0).ValidationResults).ValidationRule.Code);
            Assert.Equal("v0001_m", Assert.Single(passed.FilterResults("not be less", 0).ValidationResults).ValidationRule.Code);
            // With no match the page count is 0, so the All helper would read no page.
            Assert.Equal(0, passed.FilterResults("nothing like this", 0).PageCount);
        }

        [Fact]
        public void ResultContextLeadsToItsLineOfTheTable()
        {
            var table = new OpenedTable(_fixture, Report100, "T_02.01");
            var passed = Assert.Single(All(ValidateTable(table).PassedResultsRepository));
            // The variable pattern is left null here, unlike in
            // FailedResultNamesItsTablesAndCells; only the context and filters are read below.
            var result = new ValidationResult(passed, null, new IronyParser());

            var context = Assert.Single(result.VariableContext);
            // v0003_m's context {t:T 02.01, x:c0010}="L1" splits into this one entry: the table,
            // the column address and the required value.
            Assert.Equal(("T 02.01", "c0010", "L1"), (context.Key.Table, context.Key.Address.Single().ToString(), context.Value.Single()));

            // PresentValidationResultEventHandler: the context of the open row axis becomes a filter
            // of the table's lines.
            var handler = new PresentValidationResultEventHandler(_fixture.EventBus);
            var row = table.TableStructure.Rows.First();
            handler.MoveTableContextToFilters(table, result);
            var filter = Assert.Single(handler.PrepareDynamicValueFilters(row, result.Filters));
            var lines = new FilteringHelpers().GetFilteredRows([filter], table.CRTRepository.UnderlyingRepository);

            Assert.Equal("L1", filter.Value);
            // Column "7" holds the line key, so the filter keeps exactly line L1 of report 100.
            Assert.Equal("L1", Assert.Single(lines)["7"]);
        }

        [Fact]
        public void FailedResultNamesItsTablesAndCells()
        {
            // Validating T_01.01 alone yields just the failing v0002_m, whose tables and cells are
            // read below.
            var failed = Assert.Single(All(ValidateTable(new OpenedTable(_fixture, Report100, "T_01.01")).FailedResultsRepository));
            // As the results grid wraps the results ValidationResultsUpdateEventHandler hands it.
            var result = new ValidationResult(failed, ValidationResultsDataGridViewModel._variableRegex, new IronyParser());

            // Table codes here are ConceptCodes with an underscore, while the rule's own Tables
            // list gives business codes with a space.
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
            var results = ValidateReport(100);
            // A unique name under the temp folder, deleted in finally whether or not the export
            // succeeds.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            try
            {
                // The export reads no scope, so no variable pattern is needed.
                new ExportValidationResultsEventHandler(_fixture.EventBus).SaveWorkbook(new ExportValidationResultsEvent(results, null, new IronyParser()), path);

                using var workbook = new XLWorkbook(path);
                var sheet = workbook.Worksheet("Validation Results");
                // Row 1 is the header and row 2 the only data row, report 100's one failed result;
                // its two passed results are not written.
                Assert.Equal(2, sheet.LastRowUsed().RowNumber());
                Assert.Equal(["Validation Code", "Tables", "Expression", "Difference"], new[] { 1, 3, 6, 9 }.Select(i => sheet.Cell(1, i).GetString()));
                Assert.Equal(["v0002_m", "T 01.01,T 02.01", "2500 = 1500.25 + 300"], new[] { 1, 3, 6 }.Select(i => sheet.Cell(2, i).GetString()));
                // Difference is the left side minus the right, 2500 - 1800.25 = 699.75, compared
                // to six decimal places.
                Assert.Equal(699.75, sheet.Cell(2, 9).GetDouble(), 6);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
