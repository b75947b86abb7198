/*
 * Runs ValidationService on sample report 100 as stored by a WebServiceHost. The first test lists
 * the rules and validates with a CompressionDecorator, which writes the result file and a zipped
 * copy. It then validates again without the decorator and expects the same results from the file.
 * The second test validates into a file in the host folder, then exports the results with
 * ValidationExcelExportService and reads the workbook back with ClosedXML.
 */
using ClosedXML.Excel;
using VELMELIN.Particles.WebAPI.Services.ValidationExcelExportService;
using VELMELIN.Particles.WebAPI.Services.ValidationService;
using VELMELIN.Particles.WebAPI.Services.ValidationService.Decorators;
using Xunit;

namespace VELMELIN.Tests.WebServices;

/// <summary>
/// Validation (057 over 094) and validation Excel export (056): the rules of 070_validation.sql
/// listed and run on sample report 100 into the stored report's result file (cached as JSON,
/// zipped by the decorator); the results written to Excel.
/// </summary>
public class ValidationServiceTests
{
    [Fact]
    public async Task ReportIsValidatedAndCached()
    {
        using var host = new WebServiceHost(100);
        var entity = await host.Service.GetReportStorageEntity(host.IDs[0], WebServiceHost.PackageGUID);
        using var database = await host.Service.GetDatabase(host.IDs[0], WebServiceHost.PackageGUID);
        var report = await host.Service.GetReport(host.IDs[0], WebServiceHost.PackageGUID);
        var service = new ValidationService();

        var rules = (await service.GetValidationRules(database)).ToList();
        // Four rules are listed, but the results below hold only three of them: v0004_m is neither
        // passed nor failed.
        Assert.Equal(["v0001_m", "v0002_m", "v0003_m", "v0004_m"], rules.Select(x => x.Code).Order());
        Assert.All(rules, x => Assert.True(x.IsEnabled));
        // The sample report has no reference indicators to offer.
        Assert.Empty(await service.GetPossibleReferenceIndicators(database, report));

        var decorator = new CompressionDecorator();
        // With true and the decorator, this run writes ValidationResultJSONPath, and the decorator
        // writes its zipped copy.
        var results = (await service.ValidateReport(database, report, entity.ValidationResultJSONPath, true, decorator)).ToList();

        var failed = Assert.Single(results, x => !x.Result);
        // Difference is left minus right: 2500 - 1800.25 = 699.75.
        Assert.Equal(("v0002_m", "2500 = 1500.25 + 300", 2500.0, 1800.25, 699.75), (failed.Code, failed.Expression, failed.LeftSide, failed.RightSide, failed.Difference));
        Assert.Equal(["v0001_m", "v0003_m"], results.Where(x => x.Result).Select(x => x.Code).Order());
        Assert.True(File.Exists(entity.ValidationResultJSONPath));
        // The zip takes the result file's path with ".zip" appended.
        Assert.Equal(entity.ValidationResultJSONPath + ".zip", decorator.CompressedFilePath);
        Assert.True(File.Exists(decorator.CompressedFilePath));

        // A second run reads the cached file back.
        var cached = (await service.ValidateReport(database, report, entity.ValidationResultJSONPath, true)).ToList();
        // The listed fields are compared position by position, so the second run must also return
        // the results in the same order.
        Assert.Equal(results.Select(x => (x.Code, x.Result, x.Expression, x.LeftSide, x.Severity)), cached.Select(x => (x.Code, x.Result, x.Expression, x.LeftSide, x.Severity)));
    }

    [Fact]
    public async Task ResultsAreWrittenToExcel()
    {
        using var host = new WebServiceHost(100);
        using var database = await host.Service.GetDatabase(host.IDs[0], WebServiceHost.PackageGUID);
        var report = await host.Service.GetReport(host.IDs[0], WebServiceHost.PackageGUID);
        var results = await new ValidationService().ValidateReport(database, report, Path.Combine(host.Folder, "results.json"), true);

        using var excel = await new ValidationExcelExportService().ExportValidationResultToExcel(results);
        using var workbook = new XLWorkbook(excel);
        var sheet = workbook.Worksheet("Validation results");
        // Only the first three header cells are checked.
        Assert.Equal(["Code", "Result", "Severity"], sheet.Row(1).Cells(1, 3).Select(x => x.GetString()));
        // The last used row is 4: one header row plus the three results.
        Assert.Equal(4, sheet.LastRowUsed().RowNumber());
        // The failing v0002_m takes the first data row, ahead of the passing rules. Its result
        // text is upper-cased before comparing, and column 7 holds its left side of 2500.
        Assert.Equal(("v0002_m", "FALSE", 2500.0), (sheet.Cell(2, 1).GetString(), sheet.Cell(2, 2).GetString().ToUpperInvariant(), sheet.Cell(2, 7).GetDouble()));
    }
}
