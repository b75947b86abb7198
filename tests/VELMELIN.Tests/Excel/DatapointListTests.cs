/*
 * Exports a report to a datapoint-list workbook in a child scope with the exporter's
 * registrations, reads its sheets back with ClosedXML, and imports the bytes into a new report in
 * a child scope with the importer's registrations. Both sides are compared through the fixture's
 * Values text, so a round trip must give the sample data again, and rows the importer must drop
 * leave it unchanged.
 */
using Autofac;
using ClosedXML.Excel;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.DatapointList.Export;
using VELMELIN.Particles.ImportExport.DatapointList.Export.Autofac;
using VELMELIN.Particles.ImportExport.DatapointList.Import;
using VELMELIN.Particles.ImportExport.DatapointList.Import.Autofac;
using VELMELIN.Particles.ReportRepository;
using Xunit;

namespace VELMELIN.Tests.Excel;

/// <summary>
/// Import and export of the datapoint-list workbook, through the registrations 102's Net6 DplExcelExporter
/// (026) and DplImporter (028) add in their child scopes.
/// </summary>
public class DatapointListTests : IClassFixture<ExcelContainerFixture>
{
    private readonly ExcelContainerFixture _fixture;

    public DatapointListTests(ExcelContainerFixture fixture) => _fixture = fixture;

    private byte[] Export(IReport report)
    {
        using var scope = _fixture.Container.BeginLifetimeScope(builder => builder.AddDatapointListExporterIntegration());
        using var output = new MemoryStream();
        // The exporter gets one DDS mapping value per table and writes the workbook into the
        // memory stream, whose bytes are taken before the scope ends.
        scope.Resolve<IDatapointListExporter>().Export(report, scope.Resolve<IDdsMappingUtility>().GetDdsMapping(report).Values, output);
        return output.ToArray();
    }

    private IReport Import(byte[] workbook)
    {
        // The import goes into a new, empty report, so every value found there comes from the
        // workbook.
        var target = _fixture.NewReport();
        _fixture.Import(target, builder => builder.AddDatapointListImporterIntegration(), (scope, repositories, filingIndicators) =>
            scope.Resolve<IDatapointListImporter>().Import(new MemoryStream(workbook), repositories, filingIndicators));
        return target;
    }

    /// <summary>
    /// Each used row becomes its first eight cells joined by "|", empty cells as empty text; the
    /// header row is included.
    /// </summary>
    private static List<string> Lines(IXLWorksheet sheet) =>
        sheet.RowsUsed().Select(row => string.Join("|", Enumerable.Range(1, 8).Select(column => row.Cell(column).GetString()))).ToList();

    [Fact]
    public void DatapointListOfTheSampleReportImportsIntoANewReportWithTheSameValues()
    {
        var sample = _fixture.SampleReport;
        var workbook = Export(sample);

        using (var excel = new XLWorkbook(new MemoryStream(workbook)))
        {
            Assert.Equal(["Properties", "Datapoint"], excel.Worksheets.Select(x => x.Name));
            var properties = excel.Worksheet("Properties");
            // Column B holds the properties: rows 1 to 5 as text, the reference date in row 6,
            // then rows 7 to 9 as text.
            Assert.Equal(["tst", "TF", "TF", "1.0.0", "MOD"], Enumerable.Range(1, 5).Select(row => properties.Cell(row, 2).GetString()));
            Assert.Equal(new DateTime(2023, 12, 31), properties.Cell(6, 2).GetDateTime());
            Assert.Equal(["EUR", "5299000000000000TS01", "http://standards.iso.org/iso/17442"], Enumerable.Range(7, 3).Select(row => properties.Cell(row, 2).GetString()));
            // The open table's line: its key (dimension label, index) first, then its facts under the same index;
            // an enumeration as its hierarchy node's label. (The order of a table's facts is not fixed.)
            Assert.Equal(new[]
            {
                "Table Code|Row Code|Column Code|Sheet Code|Dimension|Index|Value|Currency",
                "T 01.01|r0010|c0010||||1500.25|", "T 01.01|r0020|c0010||||2500|", "T 01.01|r0010|c0020||||0.125|",
                "T 02.01||||Line identification|1|L1|", "T 02.01||c0020|||1|300|", "T 02.01||c0030|||1|Basis one|",
            }.Order(), Lines(excel.Worksheet("Datapoint")).Order());
        }

        var imported = Import(workbook);
        // The export must leave the sample unchanged, and the import must give the new report the
        // same lines.
        Assert.Equal(ExcelContainerFixture.SampleValues, _fixture.Values(sample));
        Assert.Equal(ExcelContainerFixture.SampleValues, _fixture.Values(imported));
        // Every filing indicator of the imported report is expected to be both reported and filed.
        Assert.All(_fixture.Container.Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(imported), x => Assert.True(x.IsReported && x.IsFiled));
    }

    [Fact]
    public void RowsOfAnUnknownTableAndALineRepeatingAKeyAreNotImported()
    {
        using var excel = new XLWorkbook(new MemoryStream(Export(_fixture.SampleReport)));
        var sheet = excel.Worksheet("Datapoint");
        object[][] rows =
        [
            ["T 09.99", "r0010", "c0010", "", "", "", 5],
            // A second line (index 2) of T 02.01 with the key of the first: the first line wins.
            ["T 02.01", "", "", "", "Line identification", 2, "L1"],
            ["T 02.01", "", "c0020", "", "", 2, 999],
        ];
        // InsertData writes each array across columns A to G, starting on the row after the last
        // used one.
        sheet.Cell(sheet.LastRowUsed().RowNumber() + 1, 1).InsertData(rows);
        using var changed = new MemoryStream();
        excel.SaveAs(changed);

        // The imported values still equal the sample's: the T 09.99 row is dropped, and the second
        // line with key L1 gives way to the first, so 999 is not stored.
        Assert.Equal(ExcelContainerFixture.SampleValues, _fixture.Values(Import(changed.ToArray())));
    }
}
