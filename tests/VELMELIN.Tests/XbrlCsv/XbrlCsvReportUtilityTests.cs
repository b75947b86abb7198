/*
 * Each test writes a zipped xBRL-CSV package to a temp file, resolves the factory from a scope
 * that adds the utility's registrations to the shared fixture container, and hands the created
 * utility to its checks. One package is exported from the sample report. The other is built in
 * memory: its report extends other.json, and its parameters give only refPeriod.
 */
using System.IO.Compression;
using Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import.Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import.ReportUtility;
using VELMELIN.Tests.Xbrl;
using Xunit;
using VELMELIN.Tests.ParticlesDds;

namespace VELMELIN.Tests.XbrlCsv;

/// <summary>
/// 041's report utility reads a package's module, date, currency and entity before the import,
/// through 042 AddXbrlCsvImportReportUtility in a child scope, as 102's XbrlCsvImporterHelper.
/// </summary>
public class XbrlCsvReportUtilityTests : IClassFixture<DdsContainerFixture>
{
    private readonly DdsContainerFixture _fixture;

    public XbrlCsvReportUtilityTests(DdsContainerFixture fixture) => _fixture = fixture;

    /// <summary>
    /// The scope and utility are disposed at the end of the try block, before finally deletes the
    /// file. The file is deleted even when an assertion inside the action fails.
    /// </summary>
    private void WithPackage(byte[] package, Action<IXbrlCsvReportUtility> action)
    {
        // The "N" format gives 32 hex digits with no dashes, so a run gets a file name of its own.
        var path = Path.Combine(Path.GetTempPath(), $"velmelin-{Guid.NewGuid():N}.zip");
        File.WriteAllBytes(path, package);
        try
        {
            using var scope = _fixture.Container.BeginLifetimeScope(builder => builder.AddXbrlCsvImportReportUtility());
            using var utility = scope.Resolve<IXbrlCsvReportUtilityFactory>().CreateUtilityForReport(path);
            action(utility);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ExportedPackageGivesItsModuleDateCurrencyAndEntity() => WithPackage(XbrlCsvExportImportTests.ExportSampleReport(_fixture), utility =>
    {
        Assert.Equal("MOD", utility.GetModule().ModuleCode.BusinessCode);
        Assert.Equal(new DateTime(2023, 12, 31), utility.GetReportDate());
        Assert.Equal("EUR", utility.GetReportCurrency().ISOCurrencyCode.LocalName);
        // The scheme's prefix is read back as its namespace from the module JSON.
        Assert.Equal(("5299000000000000TS01", "http://standards.iso.org/iso/17442"), utility.GetEntityIdentifier());
    });

    [Fact]
    public void PackageOfNoModuleOrWithoutCurrencyIsRefused()
    {
        using var stream = new MemoryStream();
        // leaveOpen true keeps the stream usable after the archive is disposed. Disposing writes
        // the archive's directory, so ToArray has to come after this block.
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
        {
            foreach (var (name, text) in new[]
            {
                ("other/reports/report.json", """{ "documentInfo": { "documentType": "https://xbrl.org/2021/xbrl-csv", "extends": [ "http://www.example.com/xbrl/tst/fws/tf/1.0.0/mod/other.json" ] } }"""),
                ("other/reports/parameters.csv", "name,value\nrefPeriod,2023-12-31\n"),
            })
            {
                // Disposing each writer flushes its text before the next entry is created, as
                // Create mode allows one open entry stream at a time.
                using var writer = new StreamWriter(zip.CreateEntry(name).Open());
                writer.Write(text);
            }
        }

        // 102 shows "Module Not Found" for the first and falls back to its default currency for the second.
        WithPackage(stream.ToArray(), utility =>
        {
            Assert.Throws<InvalidOperationException>(() => utility.GetModule());
            Assert.Contains("baseCurrency", Assert.Throws<KeyNotFoundException>(() => utility.GetReportCurrency()).Message);
            // The date comes from refPeriod, so it still reads while the other lookups throw.
            Assert.Equal(new DateTime(2023, 12, 31), utility.GetReportDate());
        });
    }
}
