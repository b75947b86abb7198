/*
 * Drives report data through the repositories of the shared DdsContainerFixture. The tests map a
 * report to one IDdsRepository per table and read stored facts. They write, change and delete
 * rows, set filing indicators, and commit before the report row exists. Tests that write first
 * create their own report from Draft, which copies report 100's module, scheme and currency, so
 * report 100 keeps the data the other tests read. Fact finds a fact column by its single row and
 * column code, and Member finds a member by business code.
 */
using Autofac;
using Microsoft.Data.Sqlite;
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Repository.Database;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ReportRepository;
using Xunit;

namespace VELMELIN.Tests.ParticlesDds;

/// <summary>
/// A report's data as the importers, exporters, validation and the sample generator reach it:
/// reports (049), the DDS mapping (015, 022, 019, 017) and filing indicators (024), through the
/// registrations of 123's ServiceLocatorHelper, on the test container (report 100 is filled).
/// </summary>
public class DdsTests : IClassFixture<DdsContainerFixture>
{
    private readonly DdsContainerFixture _fixture;

    public DdsTests(DdsContainerFixture fixture) => _fixture = fixture;

    private T Resolve<T>() => _fixture.Container.Resolve<T>();

    /// <summary>
    /// Fetched anew on each access, so every use gets a fresh report object for id 100.
    /// </summary>
    private IReport SampleReport => Resolve<IReportRepository>().GetReportById(100);

    /// <summary>
    /// Each mapped table is keyed by its business code, for example "T 01.01".
    /// </summary>
    private Dictionary<string, IDdsRepository> Mapping(IReport report) =>
        Resolve<IDdsMappingUtility>().GetDdsMapping(report).ToDictionary(x => x.Key.Table.TableCode.BusinessCode, x => x.Value);

    /// <summary>
    /// Only cells with exactly one row code and one column code match, and Single throws if none or
    /// several do. In an open table the key axis code c0010 serves as the row code.
    /// </summary>
    private static IDdsFactColumn Fact(IDdsRepository repository, string row, string column) =>
        repository.DdsStructure.FactColumns.Single(x => x.Cell.CellCode.RowCodes.SequenceEqual([row]) && x.Cell.CellCode.ColumnCodes.SequenceEqual([column]));

    /// <summary>
    /// Single throws unless exactly one member has the code.
    /// </summary>
    private IMember Member(string code) => Resolve<IMemberRepository>().GetAll().Single(x => x.MemberCode.BusinessCode == code);

    private DraftReport Draft() =>
        new(SampleReport.Module, "Test entity", SampleReport.Scheme, "5299000000000000TS02", new DateTime(2024, 12, 31), SampleReport.Currency);

    private IReport NewReport()
    {
        var draft = Draft();
        // Stores the draft. Later tests read its InstanceId, so the same object is expected to
        // carry the stored report's id afterwards.
        Resolve<IReportRepository>().CreateNewReport(draft);
        return draft;
    }

    [Fact]
    public void MappingGivesEachTableItsStructureAndStoredData()
    {
        var mapping = Mapping(SampleReport);
        Assert.Equal(["T 01.01", "T 02.01"], mapping.Keys.Order());

        // Closed table: one fact column per cell with a metric (r0020/c0020 is shaded), one row.
        var closed = mapping["T 01.01"];
        Assert.Empty(closed.DdsStructure.ContextColumns);
        Assert.Equal(3, closed.DdsStructure.FactColumns.Count());
        var row = Assert.Single(closed.Rows);
        Assert.Equal(1500.25, Convert.ToDouble(row[Fact(closed, "r0010", "c0010")]));
        Assert.Equal(0.125, Convert.ToDouble(row[Fact(closed, "r0010", "c0020")]));
        Assert.Equal(2500, Convert.ToDouble(row[Fact(closed, "r0020", "c0010")]));

        // Open table: the typed key is a context column; an enumeration fact reads as its member.
        var open = mapping["T 02.01"];
        var key = Assert.Single(open.DdsStructure.ContextColumns);
        Assert.Equal(DataType.String, key.DataType);
        // ei1 is an enumeration metric, so its fact column holds members rather than strings.
        Assert.Equal(DataType.Member, Fact(open, "c0010", "c0030").DataType);
        var line = Assert.Single(open.Rows);
        Assert.Equal("L1", line[key]);
        Assert.Equal(300, Convert.ToDouble(line[Fact(open, "c0010", "c0020")]));
        // Assert.Same expects the mapping to return the very member instance that the member
        // repository returns.
        Assert.Same(Member("x1"), line[Fact(open, "c0010", "c0030")]);
    }

    [Fact]
    public void ReportIsReadByItsIdAndRemovedWithItsData()
    {
        var reports = Resolve<IReportRepository>();
        var report = reports.GetReportById(100);
        Assert.Equal(("Sample entity", "5299000000000000TS01", new DateTime(2023, 12, 31)), (report.Name, report.Identifier, report.Date));
        Assert.Equal(("MOD", "EUR"), (report.Module.ModuleCode.BusinessCode, report.Currency.ISOCurrencyCode.LocalName));
        // An unknown id gives null rather than an exception.
        Assert.Null(reports.GetReportById(999));

        // Removing a report removes its rows and filing indicators.
        var created = NewReport();
        var closed = Mapping(created)["T 01.01"];
        closed.CreateNewRow()[Fact(closed, "r0010", "c0010")] = 1m;
        closed.CommitChanges();
        // A stored row and a filing indicator give the delete below something to remove.
        Resolve<IFilingIndicatorRepository>().SetFilingIndicator(new FilingIndicator(true, true, closed.DdsStructure.Table, created));

        var stored = reports.GetReportById(created.InstanceId);
        // Updating the report keeps the file name its creation stored.
        reports.UpdateReport(stored);
        // Read straight from dInstance with raw SQL, so the check does not depend on what IReport
        // exposes.
        Assert.Equal(1L, Count("SELECT COUNT(*) FROM dInstance WHERE InstanceID = @id AND FileName IS NOT NULL", created.InstanceId));
        Assert.Equal(stored, reports.DeleteReport(stored));
        Assert.Null(reports.GetReportById(created.InstanceId));
        // The row and indicator counts also use raw SQL, so the deletion is checked in the tables
        // themselves rather than through the repositories.
        Assert.Equal(0L, Count("SELECT COUNT(*) FROM T__1__C WHERE INSTANCE = @id", created.InstanceId));
        Assert.Equal(0L, Count("SELECT COUNT(*) FROM dFilingIndicator WHERE InstanceID = @id", created.InstanceId));
    }

    [Fact]
    public void FactsWrittenAndCommittedAreReadBack()
    {
        var report = NewReport();
        var mapping = Mapping(report);
        var closed = mapping["T 01.01"];
        var row = closed.CreateNewRow();
        row[Fact(closed, "r0010", "c0010")] = 10.5m;
        row[Fact(closed, "r0010", "c0020")] = 0.5m;
        closed.CommitChanges();

        var open = mapping["T 02.01"];
        var key = open.DdsStructure.ContextColumns.Single();
        // Two open-table rows, keyed "A" and "B", each with an amount and an enumeration member.
        foreach (var (code, amount, member) in new[] { ("A", 1m, "x1"), ("B", 2m, "x2") })
        {
            var line = open.CreateNewRow();
            line[key] = code;
            line[Fact(open, "c0010", "c0020")] = amount;
            line[Fact(open, "c0010", "c0030")] = Member(member);
        }
        open.CommitChanges();

        // Read back through a new mapping: the report's rows only, not those of report 100.
        var reread = Mapping(report);
        var closedRow = Assert.Single(reread["T 01.01"].Rows);
        Assert.Equal(10.5, Convert.ToDouble(closedRow[Fact(closed, "r0010", "c0010")]));
        Assert.Equal(0.5, Convert.ToDouble(closedRow[Fact(closed, "r0010", "c0020")]));
        // r0020/c0010 was never written, so it reads back as null.
        Assert.Null(closedRow[Fact(closed, "r0020", "c0010")]);
        // ToDictionary also fails on a duplicate key, so each key is expected only once.
        var lines = reread["T 02.01"].Rows.ToDictionary(x => (string)x[key]);
        Assert.Equal(["A", "B"], lines.Keys.Order());
        Assert.Same(Member("x2"), lines["B"][Fact(open, "c0010", "c0030")]);

        // A changed row is updated and a deleted one removed.
        lines["A"][Fact(open, "c0010", "c0020")] = 3m;
        // After this commit "B" is gone and "A" holds 3 instead of 1, as the re-read below
        // expects.
        reread["T 02.01"].DeleteRow(lines["B"]);
        reread["T 02.01"].CommitChanges();
        var remaining = Assert.Single(Mapping(report)["T 02.01"].Rows);
        Assert.Equal(("A", 3.0), ((string)remaining[key], Convert.ToDouble(remaining[Fact(open, "c0010", "c0020")])));
    }

    [Fact]
    public void FilingIndicatorsAreSetAndReadBack()
    {
        var repository = Resolve<IFilingIndicatorRepository>();
        // Every indicator of report 100 is expected to be both reported and filed.
        Assert.All(repository.GetFilingIndicatorsForReport(SampleReport), x => Assert.True(x.IsReported && x.IsFiled));

        // A new report has a row for no table: every table of its module is not reported.
        var report = NewReport();
        var indicators = repository.GetFilingIndicatorsForReport(report).ToList();
        Assert.Equal(["T 01.01", "T 02.01"], indicators.Select(x => x.Table.TableCode.BusinessCode).Order());
        Assert.All(indicators, x => Assert.False(x.IsReported || x.IsFiled));

        var table = indicators.Single(x => x.Table.TableCode.BusinessCode == "T 02.01").Table;
        var inserted = repository.SetFilingIndicator(new FilingIndicator(true, false, table, report));
        Assert.Equal((true, false), (inserted.IsReported, inserted.IsFiled));
        // Setting the same table again updates the indicator rather than adding one, as the single
        // reported indicator below confirms.
        var updated = repository.SetFilingIndicator(new FilingIndicator(true, true, table, report));
        Assert.Equal((true, true), (updated.IsReported, updated.IsFiled));
        Assert.Single(repository.GetFilingIndicatorsForReport(report), x => x.IsReported);

        // Setting both flags to false gives back an unreported indicator and leaves none reported
        // for the report.
        var removed = repository.SetFilingIndicator(new FilingIndicator(false, false, table, report));
        Assert.False(removed.IsReported);
        Assert.DoesNotContain(repository.GetFilingIndicatorsForReport(report), x => x.IsReported);
    }

    [Fact]
    public void CommitBeforeTheReportIsStoredFailsAndKeepsTheRows()
    {
        // The sample generator maps a draft before it stores it. Committed too early, the rows
        // refer to no report: the transaction is rolled back and the rows stay new and dirty.
        var draft = Draft();
        var closed = Mapping(draft)["T 01.01"];
        // Cast to the database row type so that its Id and IsDirty can be checked; long.MinValue
        // is the Id it is expected to have while unsaved.
        var row = (DatabaseDdsRepositoryRow)closed.CreateNewRow();
        row[Fact(closed, "r0010", "c0010")] = 7m;

        Assert.Throws<SqliteException>(() => closed.CommitChanges());
        Assert.Equal((long.MinValue, true), (row.Id, row.IsDirty));

        Resolve<IReportRepository>().CreateNewReport(draft);
        // Once the report is stored, the same repository commits the kept row without the row
        // being written again.
        closed.CommitChanges();
        Assert.Equal(7.0, Convert.ToDouble(Assert.Single(Mapping(draft)["T 01.01"].Rows)[Fact(closed, "r0010", "c0010")]));
    }

    private long Count(string sql, int id)
    {
        using var command = _fixture.Connection.CreateCommand();
        command.CommandText = sql;
        command.Parameters.AddWithValue("@id", id);
        // Microsoft.Data.Sqlite returns COUNT(*) as a 64-bit integer, hence the cast to long; the
        // null-forgiving operator relies on COUNT always yielding a row.
        return (long)command.ExecuteScalar()!;
    }
}
