/*
 * Exercises report, table and filing indicator operations against the fixture's container and its
 * attached data. Every test in the class receives the same RtkDataFixture, so reports and rows
 * written by one test stay in the database for the tests that follow. The tests that write all
 * start from a fresh report made by NewReport and only read reports 100 and 200. Open is the
 * central path: it builds the view structure, the DDS structure and the CRT repository for a
 * table, then maps the stored rows into cells, and Cell picks one of those cells by its header
 * codes. Writes go through SaveChanges and are checked by opening the table again.
 */
using Autofac;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Structure.Builder;
using VELMELIN.RTK.DDS.Structure.Fabric;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ReportRepository.SQLite.Models;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.CRT.Implementation;
using VELMELIN.RTP.CRT.Interface;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper;
using Xunit;
using ViewCode = VELMELIN.RTK.ViewStructure.Model.Code;
using Dds = VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;

namespace VELMELIN.Tests.RtkData;

/// <summary>
/// The desktop program's report, table and filing indicator jobs on the RTK data layer, through the
/// registrations of 123's ServiceLocatorHelper.RegisterDatabase and the classes its handlers call:
/// reports (092), view structures (099/101, 112), DDS structures (064), the CRT repository (118 over
/// 109) and filing indicators (069). Report 200 of the test container holds two open-table lines.
/// </summary>
public class RtkDataTests : IClassFixture<RtkDataFixture>
{
    /// <summary>
    /// xUnit creates this fixture once for the class, so its container and data are shared by every
    /// test below.
    /// </summary>
    private readonly RtkDataFixture _fixture;

    public RtkDataTests(RtkDataFixture fixture) => _fixture = fixture;

    /// <summary>
    /// Types registered in the fixture without a lifetime use Autofac's default, which builds a new
    /// instance on each call.
    /// </summary>
    private T Resolve<T>() => _fixture.Container.Resolve<T>();

    /// <summary>
    /// Single throws if no report, or more than one, has the ID.
    /// </summary>
    private IReport Report(int instanceID) => Resolve<IReportRepository>().GetAllReports().Single(x => x.InstanceID == instanceID);

    private IReport NewReport(string name)
    {
        // The container must hold exactly one module, or Single throws.
        var module = Resolve<IModuleRepository>().GetAll().Single();
        // The tests go on with the returned report, since that one, not the object passed in,
        // carries the new InstanceID. The Report arguments run ID, module, name, scheme,
        // identifier, date and currency, matching the update call further down.
        return Resolve<IReportRepository>().CreateNewReport(new Report(-1, module, name, "http://standards.iso.org/iso/17442", "5299000000000000TS21", new DateTime(2024, 12, 31), "EUR"));
    }

    /// <summary>
    /// Tables are matched on ConceptCode alone, so a code shared by two tables would make Single
    /// throw.
    /// </summary>
    private ITable Table(string code) => Resolve<ITableRepository>().GetAll().Single(x => x.Code.ConceptCode == code);

    /// <summary>
    /// A table opened as BuildTableControlStartEventHandler opens it: its view structure, its DDS
    /// structure, the report's CRT repository and the cells mapped from the stored rows.
    /// </summary>
    private sealed record OpenedTable(ITableStructure Structure, IDDSStructure DDSStructure, ICRTRepository CRT, IEnumerable<ICell> Cells);

    private OpenedTable Open(IReport report, string tableCode)
    {
        var c = Table(tableCode).Code;
        // Copies the ten parts of the table's code in order; the same parts are passed one by one
        // to the DDS fabric below.
        var code = new ViewCode(c.FrameworkOwner, c.FrameworkCode, c.FrameworkRelease, c.TaxonomyOwner, c.TaxonomyCode, c.TaxonomyVersion, c.TaxonomyRelease, c.ConceptOwner, c.ConceptCode, c.Release);
        // The view structure is built for this report's InstanceID, so rows of other reports stay
        // out.
        var structure = Resolve<TableStructureBuilder>().Build(code, report.InstanceID);
        var ddsStructure = Resolve<IDDSStructureFabric>().GetIDDSStructureForTable(code.FrameworkOwner, code.FrameworkCode, code.FrameworkRelease,
            code.TaxonomyOwner, code.TaxonomyCode, code.TaxonomyVersion, code.TaxonomyRelease, code.TableOwner, code.TableCode, code.TableRelease);
        // The CRT repository works on the fixture's own connection, bound to this table's DDS
        // structure and this report.
        var crt = new CrtRepositoryFactory().GetRepository(_fixture.Database, ddsStructure, report);
        var repository = crt.UnderlyingRepository;
        var mapper = new DDSRepositoryToViewStructureMapper();

        // A table without stored data gets one row, to hold the values entered.
        if (!repository.Rows.Any())
        {
            repository.AddRow(repository.CreateNewRow());
        }

        // Open-row tables take their structure from the mapper, which makes one row header per
        // stored row. That is why the tests read table.Structure rather than the structure built
        // above. For example, report 200 maps to two rows, keyed A1 and A2.
        if (structure.GetTableType().HasFlag(TableType.OpenRows))
        {
            // Single throws unless the mapper returns exactly one entry.
            var mapped = mapper.Map(structure, repository.Rows.ToList(), ddsStructure).Single().Value;
            return new OpenedTable(mapped.TableStructure, ddsStructure, crt, mapped.Cells);
        }

        // Closed tables keep the built structure, and this overload of Map reads the rows straight
        // from the repository.
        return new OpenedTable(structure, ddsStructure, crt, mapper.Map(structure, repository, ddsStructure).Single().Value.Cells);
    }

    /// <summary>
    /// Picks the one cell whose address holds a header for every given code. For example, ("r0010",
    /// "c0010") finds the cell at that row and column, while a single column code on a table with
    /// two rows matches two cells and throws.
    /// </summary>
    private static ICell Cell(IEnumerable<ICell> cells, params string[] codes) =>
        cells.Single(x => codes.All(code => x.address.Any(h => h.Code == code)));

    /// <summary>
    /// Only open headers carry a Value, so this cast fails on closed row headers.
    /// </summary>
    private static string Key(IHeaderElement row) => (string)((IOpenHeaderElement)row).Value;

    [Fact]
    public void ReportIsCreatedListedEditedAndRemoved()
    {
        var reports = Resolve<IReportRepository>();

        var created = NewReport("New entity");
        // The container already holds reports 100 and 200, so a new report gets a higher ID.
        Assert.True(created.InstanceID > 200);
        var listed = reports.GetAllReports().Single(x => x.InstanceID == created.InstanceID);
        // "MOD" is the code of the single module that NewReport picked.
        Assert.Equal(("New entity", "5299000000000000TS21", new DateTime(2024, 12, 31), "EUR", "MOD"),
            (listed.Name, listed.Identifier, listed.Date, listed.Currency, listed.Module.Code.ConceptCode));

        // The update keeps the ID, module, scheme and identifier, and changes the name, date and
        // currency.
        reports.UpdateReport(new Report(created.InstanceID, listed.Module, "Renamed entity", listed.Scheme, listed.Identifier, new DateTime(2025, 3, 31), "USD"));
        var edited = Report(created.InstanceID);
        Assert.Equal(("Renamed entity", new DateTime(2025, 3, 31), "USD"), (edited.Name, edited.Date, edited.Currency));

        // RemoveReportEventHandler: the report, then its rows in every table of the mapping.
        reports.DeleteReport(edited);
        // After the delete, the mapping for the removed report still yields one repository per
        // table, and each must be empty.
        foreach (var repository in Resolve<IDDSMappingUtility>().GetMapping(edited).Values)
        {
            Assert.Empty(repository.Rows);
        }

        Assert.DoesNotContain(reports.GetAllReports(), x => x.InstanceID == created.InstanceID);
        // Deleting one report leaves the container's own report 200 in place.
        Assert.Contains(reports.GetAllReports(), x => x.InstanceID == 200);
    }

    [Fact]
    public void ClosedTableOpensWithItsHeadersShadedCellAndStoredValues()
    {
        var table = Open(Report(100), "T_01.01");

        // Table T_01.01 has two rows and two columns, so it has four cells.
        Assert.Equal(TableType.Closed, table.Structure.GetTableType());
        Assert.Equal(["r0010", "r0020"], table.Structure.Rows.Select(x => x.Code));
        Assert.Equal(["c0010", "c0020"], table.Structure.Columns.Select(x => x.Code));
        // Only three fact columns back the four cells; the fourth cell, at r0020/c0020, is checked
        // as shaded below.
        Assert.Equal(["T__1__F1.1_3", "T__1__F1.2_3", "T__1__F1.1_4"], table.DDSStructure.FactColumns.Select(x => x.FactTableName + "." + x.ColumnName));

        Assert.True(Cell(table.Cells, "r0020", "c0020").isShaded);
        var amount = Cell(table.Cells, "r0010", "c0010");
        // The stored value is converted before comparing, because the cell's value type is not
        // fixed.
        Assert.Equal((DataType.MONETARY, 1500.25m), (amount.dataType, Convert.ToDecimal(amount.value)));
        Assert.Equal(DataType.PERCENTAGE, Cell(table.Cells, "r0010", "c0020").dataType);

        // Headers alike but for the member of their dimension are different headers.
        VELMELIN.RTK.ViewStructure.Model.ClosedHeaderElement Header(string member) => new(new Dictionary<string, string>(), new Dictionary<string, string>(), "r0010", true, null,
            new VELMELIN.RTK.ViewStructure.Model.Address(), HeaderOrientation.ROWS, false, [new VELMELIN.RTK.ViewStructure.Model.DimensionMemberPair { MemberCode = member }], null, new Dictionary<string, string>(), "X", 1);
        Assert.NotEqual(Header("x1"), Header("x2"));
    }

    [Fact]
    public void OpenTableOpensWithOneRowPerStoredLine()
    {
        var table = Open(Report(200), "T_02.01");

        Assert.Equal(TableType.OpenRows, table.Structure.GetTableType());
        // The one context column, "7", holds the row key that Key reads back from each row header.
        Assert.Equal("7", Assert.Single(table.DDSStructure.ContextColumns).ColumnName);
        // The rows are sorted before comparing, since their order is not fixed.
        Assert.Equal(["A1", "A2"], table.Structure.Rows.Select(Key).Order());
        Assert.Equal(["c0020", "c0030"], table.Structure.Columns.Select(x => x.Code));

        var second = table.Structure.Rows.Single(x => Key(x) == "A2");
        // Open rows have no fixed code, so the cell is found through the row header object itself
        // plus the column code.
        Assert.Equal(20m, Convert.ToDecimal(table.Cells.Single(x => x.address.Contains(second) && x.address.Any(h => h.Code == "c0020")).value));
        // An enumeration cell holds the member's database ID (x2).
        var basis = table.Cells.Single(x => x.address.Contains(second) && x.address.Any(h => h.Code == "c0030"));
        Assert.Equal((DataType.ENUMERATION, 6), (basis.dataType, Convert.ToInt32(basis.value)));
    }

    [Fact]
    public void CellThatNoHeaderGivesADataTypeIsBuiltAsNaturalLanguage()
    {
        // A metric's column header that carries no fact data type.
        var column = new Dds.ClosedHeaderElement(null, null, "c0010", true, null, new Dds.Address(), HeaderOrientation.COLUMNS, false, [],
            new Dds.MetricCategorisation { MemberID = 3, MemberOwner = "tst", MemberCode = "mi1" }, null, null, null, 3);
        var table = new Dds.TableStructure { TableCode = new Dds.ViewStructureCode(null, null, null, null, null, null, null, "tst", "T_01.01", null) };
        // Builds fact columns straight from cells, with no table opened, using the container's
        // repositories and a MultiCurrencyHelper over the fixture's connection.
        var builder = new CellToDDSBuilder(Resolve<IDomainRepository>(), Resolve<IMemberRepository>(), 50, new MultiCurrencyHelper(_fixture.Database));

        // One cell in, exactly one fact column out.
        var fact = Assert.Single(builder.CellsToDDS([new Dds.Cell { address = new Dds.Address(column) }], table, 1).FactColumns);
        // The fact table name matches the one the closed table T_01.01 reports in the test above.
        Assert.Equal(("T__1__F1", DataType.Nonnumeric), (fact.FactTableName, fact.DataType));
    }

    [Fact]
    public void ValuesEnteredInAClosedTableAreSavedAndReadBack()
    {
        var report = NewReport("Saved entity");
        var table = Open(report, "T_01.01");

        // The amount is entered as a string and read back below as the decimal 1234.5.
        Cell(table.Cells, "r0010", "c0010").value = "1234.5";
        Cell(table.Cells, "r0010", "c0020").value = 0.25m;
        // Nothing reaches the database until SaveChanges.
        table.CRT.SaveChanges();

        var reopened = Open(report, "T_01.01");
        // The new report has exactly one stored row; "1_3" is the column that backs r0010/c0010,
        // listed above as T__1__F1.1_3.
        var row = Assert.Single(reopened.CRT.GetAllReadonlyRows());
        Assert.Equal(1234.5m, Convert.ToDecimal(row.GetValue("1_3")));
        Assert.Equal(0.25m, Convert.ToDecimal(Cell(reopened.Cells, "r0010", "c0020").value));
        // A cell that was never given a value reads back as null.
        Assert.Null(Cell(reopened.Cells, "r0020", "c0010").value);
        // The rows of another report are not mixed in.
        Assert.Equal(1500.25m, Convert.ToDecimal(Cell(Open(Report(100), "T_01.01").Cells, "r0010", "c0010").value));
    }

    [Fact]
    public void RowAddedToTheOpenTableIsSavedAsANewLine()
    {
        var report = NewReport("Open entity");
        var table = Open(report, "T_02.01");
        // The new report has no stored lines, so Open adds a single empty row, which gets the key
        // B1.
        var first = Assert.Single(table.Structure.Rows);
        ((IOpenHeaderElement)first).Value = "B1";

        // ExpandTableStructureEvent: the controller adds the row, and a new DDS row is bound to it.
        new OpenTableController().AddRow(table.Structure);
        // The controller appends the new header, so it is the last one.
        var added = table.Structure.Rows.Last();
        var ddsRow = table.CRT.GetTable().GetEmptyRow();
        // The empty DDS row is added to the CRT repository before the headers are mapped onto it.
        table.CRT.AddRow(ddsRow);
        var headerMapper = new HeaderElementMapper();
        // Each header of the added row is written into the DDS row, so the row carries that row's
        // keys.
        foreach (var header in new TableStructureHelper().GetFlatHeadersList(added))
        {
            headerMapper.MapHeaderElement(header, ddsRow.UnderlyingDDSRow, table.DDSStructure);
        }

        // The cells are mapped again, because the cells from Open were made before the row
        // existed.
        var cells = new CellMapper().MapCells(table.Structure, table.DDSStructure);
        ((IOpenHeaderElement)added).Value = "B2";
        cells.Single(x => x.address.Contains(added) && x.address.Any(h => h.Code == "c0020")).value = 42m;
        // The enumeration is written straight to DDS column "6" as a qualified member code.
        table.CRT.SetValue(ddsRow, "6", "tst_BA:x1");
        table.CRT.SaveChanges();

        // Ordering by key column "7" gives B1 before B2, so lines[1] is the added row; the 42
        // entered under c0020 is stored in column "5".
        var lines = Open(report, "T_02.01").CRT.GetAllReadonlyRows().OrderBy(x => x.GetValue("7")).ToList();
        Assert.Equal(["B1", "B2"], lines.Select(x => (string)x.GetValue("7")));
        Assert.Equal((42m, "tst_BA:x1"), (Convert.ToDecimal(lines[1].GetValue("5")), (string)lines[1].GetValue("6")));
    }

    [Fact]
    public void FilingIndicatorsFollowTheTablesSaved()
    {
        var report = NewReport("Filed entity");
        var filingIndicators = Resolve<IFilingIndicatorRepository>();
        // A new report starts with no table reported.
        Assert.All(filingIndicators.GetFilingIndicatorsForReport(report), x => Assert.False(x.IsReported));

        var table = Open(report, "T_01.01");
        Cell(table.Cells, "r0020", "c0010").value = 7m;
        table.CRT.SaveChanges();
        // The indicator is chosen by the code of the table just saved.
        var indicator = filingIndicators.GetFilingIndicatorsForReport(report).Single(x => x.Table.Code.ConceptCode == table.CRT.GetTable().GetTableCode());
        filingIndicators.SetFilingIndicator(report, new FilingIndicator(indicator.XBRLFilingIndicator, true, true, indicator.Table));

        var stored = filingIndicators.GetFilingIndicatorsForReport(report).ToList();
        // The report has two indicators, one per table, listed in this order.
        Assert.Equal(["T_01.01", "T_02.01"], stored.Select(x => x.XBRLFilingIndicator));
        // Only the indicator that was set changes; the other stays unreported and unfiled.
        Assert.Equal([(true, true), (false, false)], stored.Select(x => (x.IsReported, x.IsFiled)));

        // Clearing the filed flag while the table stays reported is kept as given.
        filingIndicators.SetFilingIndicator(report, new FilingIndicator(indicator.XBRLFilingIndicator, true, false, indicator.Table));
        Assert.False(filingIndicators.GetFilingIndicatorsForReport(report).First().IsFiled);
        // Clearing the reported flag too leaves no indicator reported.
        filingIndicators.SetFilingIndicator(report, new FilingIndicator(indicator.XBRLFilingIndicator, false, false, indicator.Table));
        Assert.All(filingIndicators.GetFilingIndicatorsForReport(report), x => Assert.False(x.IsReported));
    }

    [Fact]
    public void ValueOfTheWrongTypeIsKeptOutOfTheRowAndRefusedBeforeSaving()
    {
        var table = Open(NewReport("Wrong entity"), "T_01.01");
        var amount = Cell(table.Cells, "r0010", "c0010");

        // "abc" is not a valid value for this monetary cell.
        amount.value = "abc";

        // The cell shows what was entered, the row holds nothing, and the data check refuses it.
        Assert.Equal("abc", amount.value);
        // Column "1_3" backs this cell, and the invalid text is never written into it.
        Assert.Null(table.CRT.UnderlyingRepository.Rows.Single()["1_3"]);
        // The check returns false and no display text.
        Assert.False(new DataTypeValidator().ConvertToDisplay(amount.value, amount.dataType, out string display));
        Assert.Null(display);
    }

    /// <summary>
    /// A filing indicator as the filing indicator settings window hands it back.
    /// </summary>
    private sealed record FilingIndicator(string XBRLFilingIndicator, bool IsReported, bool IsFiled, ITable Table) : IFilingIndicator;
}
