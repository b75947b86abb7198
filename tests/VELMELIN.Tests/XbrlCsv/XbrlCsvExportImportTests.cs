using System.IO.Compression;
using Autofac;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.XBRL.Export.Autofac;
using VELMELIN.Particles.ImportExport.XBRL.Import.Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Export;
using VELMELIN.Particles.ImportExport.XbrlCsv.Export.Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import.Autofac;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Tests.Xbrl;
using Xunit;
using VELMELIN.Tests.ParticlesDds;

namespace VELMELIN.Tests.XbrlCsv;

/// <summary>
/// Export and import of XBRL-CSV through the registrations 102's Net6 XbrlCsvExporter and XbrlCsvImporter
/// use (039 AddXbrlCsvExport + 033 AddXbrlExport; 042 AddXbrlCsvImport + 035 AddXbrlImportIntegration,
/// each in a child scope of the container's registrations): the sample report 100 is exported as a
/// package, and the package imported into a new report.
/// </summary>
public class XbrlCsvExportImportTests : IClassFixture<DdsContainerFixture>
{
    private readonly DdsContainerFixture _fixture;

    public XbrlCsvExportImportTests(DdsContainerFixture fixture) => _fixture = fixture;

    internal static byte[] ExportSampleReport(DdsContainerFixture fixture)
    {
        using var scope = fixture.Container.BeginLifetimeScope(builder => builder.AddXbrlCsvExport().AddXbrlExport());
        var report = scope.Resolve<IReportRepository>().GetReportById(100);
        using var stream = new MemoryStream();
        scope.Resolve<IReportBuilder>().Export(report, scope.Resolve<IDdsMappingUtility>().GetDdsMapping(report), stream);
        return stream.ToArray();
    }

    /// <summary>
    /// The package's files by their name under the root folder, as text.
    /// </summary>
    internal static Dictionary<string, string> Read(byte[] package)
    {
        using var zip = new ZipArchive(new MemoryStream(package));
        return zip.Entries.ToDictionary(x => x.FullName, x => new StreamReader(x.Open()).ReadToEnd().ReplaceLineEndings("\n").Trim());
    }

    [Fact]
    public void SampleReportIsExportedAsAPackageOfParametersFilingIndicatorsAndTables()
    {
        var files = Read(ExportSampleReport(_fixture));

        // The root folder is the report's name; report.json extends the module's JSON schema reference.
        Assert.Equal(["META-INF/reportPackage.json", "reports/FilingIndicators.csv", "reports/parameters.csv", "reports/report.json", "reports/t_01.01.csv", "reports/t_02.01.csv"],
            files.Keys.Select(x => x[(x.IndexOf('/') + 1)..]).Order());
        Assert.All(files.Keys, x => Assert.StartsWith("Sample entity/", x));
        Assert.Contains("\"https://xbrl.org/report-package/2023\"", files["Sample entity/META-INF/reportPackage.json"]);
        Assert.Contains("\"http://www.example.com/xbrl/tst/fws/tf/1.0.0/mod/mod.json\"", files["Sample entity/reports/report.json"]);
        // The entity scheme by its prefix in the module JSON; only the decimals the tables use.
        Assert.Equal("name,value\nentityID,lei:5299000000000000TS01\nrefPeriod,2023-12-31\nbaseCurrency,iso4217:EUR\ndecimalsMonetary,-3\ndecimalsPercentage,4",
            files["Sample entity/reports/parameters.csv"]);
        Assert.Equal("templateID,reported\nT_01.01,true\nT_02.01,true", files["Sample entity/reports/FilingIndicators.csv"]);
        // A value whose decimals differ from the parameter's carries them as a suffix.
        Assert.Equal("r0010_c0010,r0010_c0020,r0020_c0010\n1500.25d-2,0.125,2500d-2", files["Sample entity/reports/t_01.01.csv"]);
        Assert.Equal("c0020,c0030,c0010\n300d-1,tst_BA:x1,L1", files["Sample entity/reports/t_02.01.csv"]);
    }

    [Fact]
    public void ExportedPackageIsImportedIntoANewReport()
    {
        var package = ExportSampleReport(_fixture);
        using var fixture = new DdsContainerFixture();
        AssertSampleValues(fixture, Import(fixture, package));
    }

    [Fact]
    public void TableFileMissingFromThePackageIsSkippedAndTheOtherTablesImported()
    {
        using var stream = new MemoryStream();
        stream.Write(ExportSampleReport(_fixture));
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Update, true))
            zip.GetEntry("Sample entity/reports/t_02.01.csv").Delete();
        using var fixture = new DdsContainerFixture();
        var report = Import(fixture, stream.ToArray());

        using var readScope = fixture.Container.BeginLifetimeScope();
        var mapping = readScope.Resolve<IDdsMappingUtility>().GetDdsMapping(report).ToDictionary(x => x.Key.Table.TableCode.BusinessCode, x => x.Value);
        Assert.Equal(1500.25, Convert.ToDouble(Assert.Single(mapping["T 01.01"].Rows)[Fact(mapping["T 01.01"], "r0010", "c0010")]));
        Assert.Empty(mapping["T 02.01"].Rows);
    }

    [Fact]
    public void DimensionBasedModuleIsExportedAndImportedByDatapoint()
    {
        using var fixture = new DdsContainerFixture();
        // The module of an "eba" owner, whose tables list their datapoints by dimensions, the open
        // table's key as a typed dimension of the fact value.
        using (var command = fixture.Connection.CreateCommand())
        {
            command.CommandText = """
                INSERT INTO mOwner (OwnerID, OwnerName, OwnerNamespace, OwnerLocation, OwnerPrefix, OwnerCopyright) VALUES (2, 'Authority', 'http://www.example.com/xbrl/eba', 'http://www.example.com/xbrl', 'eba', NULL);
                UPDATE mConcept SET OwnerID = 2 WHERE ConceptID = (SELECT ConceptID FROM mModule WHERE ModuleID = 1);
                UPDATE mTable SET TableCSV = @closed WHERE TableID = 1;
                UPDATE mTable SET TableCSV = @open WHERE TableID = 2;
                """;
            const string Namespaces = """{ "documentInfo": { "namespaces": { "tst_met": "http://www.example.com/xbrl/tst/dict/met", "tst_dim": "http://www.example.com/xbrl/tst/dict/dim", "tst_BA": "http://www.example.com/xbrl/tst/dict/BA" } }, "tableTemplates": """;
            command.Parameters.AddWithValue("@closed", System.Text.Encoding.UTF8.GetBytes(Namespaces + """
                { "T_01.01": { "columns": { "datapoint": { "propertyGroups": {
                  "dp1": { "decimals": "$decimalsMonetary", "dimensions": { "concept": "tst_met:mi1", "tst_dim:BAS": "tst_BA:x1" } },
                  "dp2": { "decimals": "$decimalsPercentage", "dimensions": { "concept": "tst_met:pi1", "tst_dim:BAS": "tst_BA:x1" } },
                  "dp3": { "decimals": "$decimalsMonetary", "dimensions": { "concept": "tst_met:mi1", "tst_dim:BAS": "tst_BA:x2" } } } },
                  "factValue": { "dimensions": { } } } } } }
                """));
            command.Parameters.AddWithValue("@open", System.Text.Encoding.UTF8.GetBytes(Namespaces + """
                { "T_02.01": { "columns": { "datapoint": { "propertyGroups": {
                  "dp5": { "decimals": "$decimalsMonetary", "dimensions": { "concept": "tst_met:mi1" } },
                  "dp6": { "dimensions": { "concept": "tst_met:ei1" } } } },
                  "factValue": { "dimensions": { "tst_dim:KEY": "$c0010" } }, "c0010": { } } } } }
                """));
            command.ExecuteNonQuery();
        }

        var package = ExportSampleReport(fixture);
        var files = Read(package);
        // One row per datapoint, the open table's key beside it; the values as in the row-column layout.
        Assert.Equal("datapoint,factValue\ndp1,1500.25d-2\ndp2,0.125\ndp3,2500d-2", files["Sample entity/reports/t_01.01.csv"]);
        Assert.Equal("datapoint,factValue,c0010\ndp5,300d-1,L1\ndp6,tst_BA:x1,L1", files["Sample entity/reports/t_02.01.csv"]);

        // The datapoints of one key value fill one row of the open table.
        AssertSampleValues(fixture, Import(fixture, package));
    }

    /// <summary>
    /// Imports the package into a new report of the sample's module, as 102's XbrlCsvImporter does.
    /// </summary>
    internal static IReport Import(DdsContainerFixture fixture, byte[] package)
    {
        using var scope = fixture.Container.BeginLifetimeScope(builder => builder.AddXbrlCsvImport().AddXbrlImportIntegration(fixture.Connection));
        var reports = scope.Resolve<IReportRepository>();
        var sample = reports.GetReportById(100);
        var draft = new DraftReport(sample.Module, "Imported", sample.Scheme, "5299000000000000TS03", sample.Date, sample.Currency);
        reports.CreateNewReport(draft);
        var report = reports.GetReportById(draft.InstanceId);
        scope.Resolve<IXbrlCsvImporter>().Import(report, scope.Resolve<IDdsMappingUtility>().GetDdsMapping(report), new MemoryStream(package));
        return report;
    }

    /// <summary>
    /// The imported report holds the sample's values in one row per table, and both tables are filed.
    /// </summary>
    private static void AssertSampleValues(DdsContainerFixture fixture, IReport report)
    {
        using var readScope = fixture.Container.BeginLifetimeScope();
        var mapping = readScope.Resolve<IDdsMappingUtility>().GetDdsMapping(report).ToDictionary(x => x.Key.Table.TableCode.BusinessCode, x => x.Value);
        var closed = mapping["T 01.01"];
        var row = Assert.Single(closed.Rows);
        Assert.Equal(1500.25, Convert.ToDouble(row[Fact(closed, "r0010", "c0010")]));
        Assert.Equal(0.125, Convert.ToDouble(row[Fact(closed, "r0010", "c0020")]));
        Assert.Equal(2500, Convert.ToDouble(row[Fact(closed, "r0020", "c0010")]));
        var open = mapping["T 02.01"];
        var line = Assert.Single(open.Rows);
        Assert.Equal("L1", line[open.DdsStructure.ContextColumns.Single()]);
        Assert.Equal(300, Convert.ToDouble(line[Fact(open, "c0010", "c0020")]));
        Assert.Same(readScope.Resolve<IMemberRepository>().GetAll().Single(x => x.MemberCode.BusinessCode == "x1"), line[Fact(open, "c0010", "c0030")]);
        Assert.Equal(2, readScope.Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(report).Count(x => x.IsReported && x.IsFiled));
    }

    private static IDdsFactColumn Fact(IDdsRepository repository, string row, string column) =>
        repository.DdsStructure.FactColumns.Single(x => x.Cell.CellCode.RowCodes.SequenceEqual([row]) && x.Cell.CellCode.ColumnCodes.SequenceEqual([column]));
}
