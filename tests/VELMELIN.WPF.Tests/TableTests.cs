using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ReportRepository.SQLite.Models;
using VELMELIN.RTP.DDS.Helpers;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Handlers;
using Xunit;

namespace VELMELIN.WPF.Tests
{
    /// <summary>
    /// Editing and saving a table on the test container, through the classes the save
    /// chain's handlers and the header filter menus use.
    /// </summary>
    [Collection(ProgramCollection.Name)]
    public class TableTests
    {
        private readonly ProgramFixture _fixture;

        public TableTests(ProgramFixture fixture) => _fixture = fixture;

        private IReport Report(int instanceID) => _fixture.Resolve<IReportRepository>().GetAllReports().Single(x => x.InstanceID == instanceID);

        [Fact]
        public void SaveChecksTheDataCommitsItAndFilesTheTable()
        {
            var reports = _fixture.Resolve<IReportRepository>();
            var module = _fixture.Resolve<IModuleRepository>().GetAll().Single();
            var report = reports.CreateNewReport(new Report(-1, module, "Saved entity", "http://standards.iso.org/iso/17442", "5299000000000000TS22", new DateTime(2024, 12, 31), "EUR"));
            try
            {
                var table = new OpenedTable(_fixture, report, "T_01.01");
                var check = new CheckTableDataCorrectnessEventHandler(_fixture.EventBus);

                // CheckTablesDataCorrectnessEvent: a value that is not a number stops the save.
                table.Cell("r0020", "c0010").value = "ten";
                Assert.False(check.IsTableValid(table));
                table.Cell("r0020", "c0010").value = "10.5";
                Assert.True(check.IsTableValid(table));

                // SaveTableEvent: the commit, then the saved table's filing indicator.
                new SaveTableEventHandler(_fixture.EventBus).CommitTable(new SaveTableEvent(table, null), table.CRTRepository.UnderlyingRepository);

                Assert.Equal(10.5m, Convert.ToDecimal(new OpenedTable(_fixture, report, "T_01.01").Cell("r0020", "c0010").value));
                var filingIndicators = _fixture.Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(report).ToDictionary(x => x.Table.Code.ConceptCode);
                Assert.True(filingIndicators["T_01.01"].IsReported && filingIndicators["T_01.01"].IsFiled);
                Assert.False(filingIndicators["T_02.01"].IsReported);
            }
            finally
            {
                reports.DeleteReport(report);
            }
        }

        [Fact]
        public void HeaderFilterKeepsTheRowsOfTheValuesChosen()
        {
            // Report 200 has lines A1 (c0020 10, c0030 member 5) and A2 (20, member 6); a third,
            // unsaved line A3 repeats A2's amount and A1's member.
            var table = new OpenedTable(_fixture, Report(200), "T_02.01");
            var repository = table.CRTRepository.UnderlyingRepository;
            var line = repository.CreateNewRow();
            repository.AddRow(line);
            (line["7"], line["5"], line["6"]) = ("A3", 20m, 5L);

            // The menu offers each column's distinct values (DataGridHeaderHelper.GetAllValues); the
            // chosen one is the stored value of the first line.
            var member = repository.Rows.Select(r => r["6"]).Distinct().First();
            var filtering = new FilteringHelpers();
            string[] Keys(params Filter[] filters) => filtering.GetFilteredRows(filters, repository).Select(r => (string)r["7"]).Order().ToArray();

            Assert.Equal(["A1", "A3"], Keys(new Filter("6", member)));
            // A validation result's member filter holds the ID as Int32; the stored rows hold Int64.
            Assert.Equal(["A1", "A3"], Keys(new Filter("6", Convert.ToInt32(member), Filter.ComparatorEnum.Equals)));
            // The bounds boxes keep their bound values: "from 20" keeps the amounts of 20, "to 10" that of 10.
            Assert.Equal(["A2", "A3"], Keys(new Filter("5", decimal.Parse("20"), Filter.ComparatorEnum.GreaterThanOrEqual)));
            Assert.Equal(["A1"], Keys(new Filter("5", decimal.Parse("10"), Filter.ComparatorEnum.LowerThanOrEqual)));
            Assert.Equal(["A3"], Keys(new Filter("6", member), new Filter("5", decimal.Parse("15"), Filter.ComparatorEnum.GreaterThanOrEqual)));
        }
    }
}
