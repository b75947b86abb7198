using Autofac;
using ClosedXML.Excel;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.ImportExport.VisualExcel.Export;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Autofac;
using VELMELIN.Particles.ImportExport.VisualExcel.Import;
using VELMELIN.Particles.ImportExport.VisualExcel.Import.Autofac;
using Xunit;

namespace VELMELIN.Tests.Excel;

/// <summary>
/// Jobs P12/P13 for the Visual Excel workbook, through the registrations 102's Net6 VisualExcelExporter
/// (125) and VisualExcelImporter (114) add in their child scopes, on the taxonomy's template.
/// </summary>
public class VisualExcelTests : IClassFixture<ExcelContainerFixture>
{
    private readonly ExcelContainerFixture _fixture;

    public VisualExcelTests(ExcelContainerFixture fixture) => _fixture = fixture;

    [Fact]
    public void VisualExcelOfTheSampleReportImportsIntoANewReportWithTheSameValues()
    {
        var sample = _fixture.SampleReport;
        byte[] workbook;
        using (var scope = _fixture.Container.BeginLifetimeScope(builder => builder.AddVisualExcelExport()))
        using (var output = new MemoryStream())
        {
            scope.Resolve<IVisualExcelExporter>().Export(sample, scope.Resolve<IDdsMappingUtility>().GetDdsMapping(sample), output);
            workbook = output.ToArray();
        }

        using (var excel = new XLWorkbook(new MemoryStream(workbook)))
        {
            Assert.Equal(["Properties", "Table of Contents", "T 01.01", "T 02.01", "MAPPING", "Enumerations"], excel.Worksheets.Select(x => x.Name));
            // The report properties (029's writer).
            var properties = excel.Worksheet("Properties");
            Assert.Equal(["Issuer", "tst", "Module", "MOD", "Period", "Identifier", "5299000000000000TS01"],
                new[] { "A1", "B1", "A5", "B5", "A6", "A8", "B8" }.Select(x => properties.Cell(x).GetString()));
            Assert.Equal(new DateTime(2023, 12, 31), properties.Cell("B6").GetDateTime());
            // The facts at their mapped cells; the open table's line at DATA with its key; a member as "prefix:local (label)".
            var closed = excel.Worksheet("T 01.01");
            Assert.Equal([1500.25, 0.125, 2500], new[] { "C5", "D5", "C6" }.Select(x => closed.Cell(x).GetDouble()));
            Assert.True(closed.Cell("D6").IsEmpty());
            var open = excel.Worksheet("T 02.01");
            Assert.Equal(["L1", "300", "tst_BA:x1 (First basis)"], new[] { "A5", "B5", "C5" }.Select(x => open.Cell(x).GetString()));
        }

        var imported = _fixture.NewReport();
        _fixture.Import(imported, builder => builder.AddVisualExcelImport(), (scope, repositories, filingIndicators) =>
            scope.Resolve<IVisualExcelImporter>().Import(new MemoryStream(workbook), repositories, filingIndicators));
        Assert.Equal(ExcelContainerFixture.SampleValues, _fixture.Values(imported));
    }
}
