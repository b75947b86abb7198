/*
 * Exports reports with the Visual Excel exporter onto the template ExcelContainerFixture stores,
 * then imports the workbook into a new report, each step in a child scope with the matching
 * registrations. The first test checks the sample report's sheets and mapped cells and the round
 * trip. The second fills the open table of a fresh report with two lines and checks that each line
 * takes its own sheet row, that the unreported closed table stays empty, and that the import
 * restores both lines.
 */
using Autofac;
using ClosedXML.Excel;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.ImportExport.VisualExcel.Export;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Autofac;
using VELMELIN.Particles.ImportExport.VisualExcel.Import;
using VELMELIN.Particles.ImportExport.VisualExcel.Import.Autofac;
using VELMELIN.Particles.ReportRepository;
using Xunit;

namespace VELMELIN.Tests.Excel;

/// <summary>
/// Import and export of the Visual Excel workbook, through the registrations 102's Net6 VisualExcelExporter
/// (125) and VisualExcelImporter (114) add in their child scopes, on the taxonomy's template.
/// </summary>
public class VisualExcelTests : IClassFixture<ExcelContainerFixture>
{
    private readonly ExcelContainerFixture _fixture;

    public VisualExcelTests(ExcelContainerFixture fixture) => _fixture = fixture;

    private byte[] Export(IReport report)
    {
        using var scope = _fixture.Container.BeginLifetimeScope(builder => builder.AddVisualExcelExport());
        using var output = new MemoryStream();
        // This exporter takes the whole mapping dictionary, where the datapoint-list exporter
        // takes only its values.
        scope.Resolve<IVisualExcelExporter>().Export(report, scope.Resolve<IDdsMappingUtility>().GetDdsMapping(report), output);
        return output.ToArray();
    }

    private IReport Import(byte[] workbook)
    {
        var target = _fixture.NewReport();
        _fixture.Import(target, builder => builder.AddVisualExcelImport(), (scope, repositories, filingIndicators) =>
            scope.Resolve<IVisualExcelImporter>().Import(new MemoryStream(workbook), repositories, filingIndicators));
        return target;
    }

    [Fact]
    public void VisualExcelOfTheSampleReportImportsIntoANewReportWithTheSameValues()
    {
        var workbook = Export(_fixture.SampleReport);

        using (var excel = new XLWorkbook(new MemoryStream(workbook)))
        {
            // The template's sheets, MAPPING and Enumerations included, follow the Properties and
            // Table of Contents sheets, which the template does not have.
            Assert.Equal(["Properties", "Table of Contents", "T 01.01", "T 02.01", "MAPPING", "Enumerations"], excel.Worksheets.Select(x => x.Name));
            // The report properties (029's writer).
            var properties = excel.Worksheet("Properties");
            Assert.Equal(["Issuer", "tst", "Module", "MOD", "Period", "Identifier", "5299000000000000TS01"],
                new[] { "A1", "B1", "A5", "B5", "A6", "A8", "B8" }.Select(x => properties.Cell(x).GetString()));
            Assert.Equal(new DateTime(2023, 12, 31), properties.Cell("B6").GetDateTime());
            // The facts at their mapped cells; the open table's line at DATA with its key; a member as "prefix:local (label)".
            var closed = excel.Worksheet("T 01.01");
            // MAPPING puts rows r0010 and r0020 at 5 and 6 and columns c0010 and c0020 at C and D,
            // so r0010/c0020 is D5; D6 is the shaded cell.
            Assert.Equal([1500.25, 0.125, 2500], new[] { "C5", "D5", "C6" }.Select(x => closed.Cell(x).GetDouble()));
            Assert.True(closed.Cell("D6").IsEmpty());
            var open = excel.Worksheet("T 02.01");
            // The single line sits on the DATA row 5: key in A, amount in B, member in C.
            Assert.Equal(["L1", "300", "tst_BA:x1 (First basis)"], new[] { "A5", "B5", "C5" }.Select(x => open.Cell(x).GetString()));
        }

        Assert.Equal(ExcelContainerFixture.SampleValues, _fixture.Values(Import(workbook)));
    }

    [Fact]
    public void LinesOfAnOpenTableRepeatTheTemplateRowAndAnUnreportedTableStaysEmpty()
    {
        var report = _fixture.NewReport();
        var open = _fixture.Container.Resolve<IDdsMappingUtility>().GetDdsMapping(report).Values.Single(x => x.DdsStructure.Table.TableCode.BusinessCode == "T 02.01");
        var members = _fixture.Container.Resolve<IMemberRepository>().GetAll();
        // Each tuple is one line's key, amount and member code; column c0020 takes the amount and
        // the other fact column, c0030, the member.
        foreach (var (key, amount, member) in new[] { ("A", 1m, "x1"), ("B", 2m, "x2") })
        {
            var line = open.CreateNewRow();
            line[open.DdsStructure.ContextColumns.Single()] = key;
            foreach (var fact in open.DdsStructure.FactColumns)
                line[fact] = fact.Cell.CellCode.ColumnCodes.Single() == "c0020" ? amount : members.Single(x => x.MemberCode.BusinessCode == member);
        }
        // CommitChanges stores the new rows, so Values and the export can read them.
        open.CommitChanges();
        var values = _fixture.Values(report);
        // Values sorts its lines, so line A comes before line B.
        Assert.Equal(["T 02.01: c0010c0020=1, c0010c0030=x1, key=A", "T 02.01: c0010c0020=2, c0010c0030=x2, key=B"], values);

        var workbook = Export(report);
        using (var excel = new XLWorkbook(new MemoryStream(workbook)))
        {
            var sheet = excel.Worksheet("T 02.01");
            // The second line repeats the template row one below the DATA row, at row 6, with
            // member x2 shown with its own label.
            Assert.Equal(["A", "1", "tst_BA:x1 (First basis)", "B", "2", "tst_BA:x2 (Second basis)"],
                new[] { "A5", "B5", "C5", "A6", "B6", "C6" }.Select(x => sheet.Cell(x).GetString()));
            // The new report holds no T 01.01 data, so its mapped range C5:D6 stays empty.
            Assert.True(excel.Worksheet("T 01.01").Range("C5:D6").IsEmpty());
        }

        // The import gives back the same two lines the report held before the export.
        Assert.Equal(values, _fixture.Values(Import(workbook)));
    }
}
