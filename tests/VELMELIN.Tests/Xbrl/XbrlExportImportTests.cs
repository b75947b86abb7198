/*
 * Exports sample report 100 to an XBRL instance and imports instances back. Each step runs in a
 * child lifetime scope of the fixture container, and that scope adds only the export or the import
 * registrations. ExportSampleReport resolves the report, its DDS repositories and its filing
 * indicators, and writes the instance into memory; XbrlReportUtilityTests reuses it. Tests that
 * change data build their own fixture, so the shared class fixture keeps the sample as seeded.
 */
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Autofac;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.XBRL.Export;
using VELMELIN.Particles.ImportExport.XBRL.Export.Autofac;
using VELMELIN.Particles.ImportExport.XBRL.Import;
using VELMELIN.Particles.ImportExport.XBRL.Import.Autofac;
using VELMELIN.Particles.ReportRepository;
using Xunit;
using VELMELIN.Tests.ParticlesDds;

namespace VELMELIN.Tests.Xbrl;

/// <summary>
/// Export and import of XBRL through the registrations 102's Net6 XbrlExporter and XbrlImporter use
/// (033 AddXbrlExport, 035 AddXbrlImportIntegration, each in a child scope of the container's
/// registrations): the sample report 100 is exported, and the file imported into a new report.
/// </summary>
public class XbrlExportImportTests : IClassFixture<DdsContainerFixture>
{
    /// <summary>
    /// Namespace of the XBRL instance elements: unit, context, entity, scenario.
    /// </summary>
    private static readonly XNamespace Xbrli = "http://www.xbrl.org/2003/instance";
    /// <summary>
    /// Namespace of the metric elements, used to pick the facts out of the root's children.
    /// </summary>
    private static readonly XNamespace Met = "http://www.example.com/xbrl/tst/dict/met";

    private readonly DdsContainerFixture _fixture;

    public XbrlExportImportTests(DdsContainerFixture fixture) => _fixture = fixture;

    internal static byte[] ExportSampleReport(DdsContainerFixture fixture)
    {
        // The export registrations exist only in this scope, which is disposed when the method
        // returns, so the fixture's container stays unchanged for other tests.
        using var scope = fixture.Container.BeginLifetimeScope(builder => builder.AddXbrlExport());
        var report = scope.Resolve<IReportRepository>().GetReportById(100);
        // The mapping is keyed by table; the exporter takes only the repositories.
        var repositories = scope.Resolve<IDdsMappingUtility>().GetDdsMapping(report).Values;
        var filingIndicators = scope.Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(report);

        using var stream = new MemoryStream();
        scope.Resolve<IXbrlExporter>().Export(repositories, filingIndicators, report, stream);
        // ToArray copies the written bytes before the stream is disposed.
        return stream.ToArray();
    }

    [Fact]
    public void SampleReportIsExportedWithItsFactsContextsUnitsAndFilingIndicators()
    {
        var xbrl = XDocument.Load(new MemoryStream(ExportSampleReport(_fixture))).Root;
        // The checksum after the root covers the root as written, its streaming instruction included.
        Assert.Equal("Checksum: " + Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(xbrl.ToString()))), ((XComment)xbrl.NextNode).Value);

        // The schemaRef names the module's schema; XbrlReportUtilityTests reads the module MOD
        // back from this same file.
        Assert.Equal("http://www.example.com/xbrl/tst/fws/tf/1.0.0/mod/mod.xsd",
            xbrl.Element(XName.Get("schemaRef", "http://www.xbrl.org/2003/linkbase")).Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")).Value);
        // The indicators are not sorted before comparing, so their written order, T_01.01 then
        // T_02.01, is part of the check.
        Assert.Equal(["T_01.01", "T_02.01"], xbrl.Descendants(XName.Get("filingIndicator", "http://www.eurofiling.info/xbrl/ext/filing-indicators")).Select(x => x.Value));

        // Maps each unit id to its measure, so the fact lines show iso4217:EUR rather than a unit
        // id.
        var units = xbrl.Elements(Xbrli + "unit").ToDictionary(x => x.Attribute("id").Value, x => x.Element(Xbrli + "measure").Value);
        // Every context must carry the sample identifier and the instant 2023-12-31; each is keyed
        // by its id and turned into its dimension text.
        var contexts = xbrl.Elements(Xbrli + "context").ToDictionary(x => x.Attribute("id").Value, x =>
        {
            Assert.Equal(("5299000000000000TS01", "2023-12-31"), (x.Descendants(Xbrli + "identifier").Single().Value, x.Descendants(Xbrli + "instant").Single().Value));
            // A context's dimensions as dimension=member (explicit) or dimension=value (typed).
            return string.Join(" ", x.Descendants(Xbrli + "scenario").Elements().Select(d => $"{d.Attribute("dimension").Value}={d.Value}"));
        });
        // Four contexts: one for each dimension set the facts use (BAS=x1, BAS=x2, KEY=L1), plus
        // c-1, which no fact below refers to.
        Assert.Equal(4, contexts.Count);
        // c-1 has no scenario elements, so its joined dimension text is empty.
        Assert.Equal("", contexts["c-1"]);

        // Each fact as metric, context dimensions, value, unit measure and decimals.
        var facts = xbrl.Elements().Where(x => x.Name.Namespace == Met)
            .Select(x => $"{x.Name.LocalName} [{contexts[x.Attribute("contextRef").Value]}] {x.Value} {(x.Attribute("unitRef") is { } unit ? units[unit.Value] : "-")} {x.Attribute("decimals")?.Value}".TrimEnd())
            .Order();
        // ei1 has neither unitRef nor decimals, so it shows "-" and TrimEnd drops the trailing
        // space. The decimals are -2 for the closed-table amounts, -1 for the open-table amount
        // and 4 for the pure ratio.
        Assert.Equal([
            "ei1 [tst_dim:KEY=L1] tst_BA:x1 -",
            "mi1 [tst_dim:BAS=tst_BA:x1] 1500.25 iso4217:EUR -2",
            "mi1 [tst_dim:BAS=tst_BA:x2] 2500 iso4217:EUR -2",
            "mi1 [tst_dim:KEY=L1] 300 iso4217:EUR -1",
            "pi1 [tst_dim:BAS=tst_BA:x1] 0.125 xbrli:pure 4"], facts);
    }

    [Fact]
    public void LinesWhoseKeysDifferInOneLetterGetTheirOwnContexts()
    {
        // The seed SQL gives the existing line the key 'Möller' and adds a second line keyed
        // 'Müller' with its own value, in a fresh fixture.
        using var fixture = new DdsContainerFixture("UPDATE T__2__C SET \"7\" = 'Möller'; INSERT INTO T__2__C VALUES (101, 100, 'Müller'); INSERT INTO T__2__F1 VALUES (101, 400, 5);");
        var xbrl = XDocument.Load(new MemoryStream(ExportSampleReport(fixture))).Root;

        // Two distinct KEY values show that the two keys were not merged into one context.
        Assert.Equal(["Möller", "Müller"], xbrl.Elements(Xbrli + "context").SelectMany(x => x.Descendants(Xbrli + "scenario").Elements())
            .Where(d => d.Attribute("dimension").Value == "tst_dim:KEY").Select(d => d.Value).Order());
    }

    /// <summary>
    /// Runs the import once for each mapping layout.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ExportedFileIsImportedIntoANewReport(bool oldMapping)
    {
        // The file comes from the shared fixture and is imported into a fresh one, so the shared
        // sample stays untouched.
        var file = ExportSampleReport(_fixture);
        // When true, dropping this table puts the fresh fixture in the older mapping layout; null
        // leaves it as seeded.
        using var fixture = new DdsContainerFixture(oldMapping ? "DROP TABLE Datapoint_Address_Dimension_Member" : null);
        // A connection that is not open chooses no layout: the error reaches the caller.
        Assert.Throws<InvalidOperationException>(() => new ContainerBuilder().AddXbrlImportIntegration(new Microsoft.Data.Sqlite.SqliteConnection("Data Source=:memory:")));
        // The import registrations take the fixture's open connection, from which the mapping
        // layout is chosen.
        using var scope = fixture.Container.BeginLifetimeScope(builder => builder.AddXbrlImportIntegration(fixture.Connection));
        // The mapping layout is chosen from the container: V1 without Datapoint_Address_Dimension_Member.
        Assert.IsType(oldMapping ? typeof(Particles.ImportExport.XBRL.Import.Etls.V1.Etl) : typeof(Particles.ImportExport.XBRL.Import.Etls.V2.Etl), scope.Resolve<Particles.ImportExport.XBRL.Import.Etls.IEtl>());
        // A fact of the Check type is read as a boolean.
        Assert.Equal(true, scope.Resolve<Particles.ImportExport.XBRL.Import.Helpers.IValueConverter>().Convert("1", VELMELIN.Commons.DataType.Check));

        var reports = scope.Resolve<IReportRepository>();
        var sample = reports.GetReportById(100);
        // The draft copies the sample's module, scheme, date and currency under a new name and
        // identifier.
        var draft = new DraftReport(sample.Module, "Imported", sample.Scheme, "5299000000000000TS03", sample.Date, sample.Currency);
        reports.CreateNewReport(draft);
        // The report is read back through the InstanceId that CreateNewReport gave the draft.
        var report = reports.GetReportById(draft.InstanceId);
        // The importer fills the new, empty report's repositories from the exported bytes.
        scope.Resolve<IXbrlImporter>().Import(report, scope.Resolve<IDdsMappingUtility>().GetDdsMapping(report).Values, new MemoryStream(file));

        // A plain scope, without the import registrations, reads back what the import stored.
        using var readScope = fixture.Container.BeginLifetimeScope();
        // Table codes are keyed here in their business form, with a space: "T 01.01".
        var mapping = readScope.Resolve<IDdsMappingUtility>().GetDdsMapping(report).ToDictionary(x => x.Key.Table.TableCode.BusinessCode, x => x.Value);
        var closed = mapping["T 01.01"];
        // All three closed-table values land in one row.
        var row = Assert.Single(closed.Rows);
        Assert.Equal(1500.25, Convert.ToDouble(row[Fact(closed, "r0010", "c0010")]));
        Assert.Equal(0.125, Convert.ToDouble(row[Fact(closed, "r0010", "c0020")]));
        Assert.Equal(2500, Convert.ToDouble(row[Fact(closed, "r0020", "c0010")]));
        var open = mapping["T 02.01"];
        var line = Assert.Single(open.Rows);
        // The open table's single context column holds the line key L1.
        Assert.Equal("L1", line[open.DdsStructure.ContextColumns.Single()]);
        Assert.Equal(300, Convert.ToDouble(line[Fact(open, "c0010", "c0020")]));
        // The enumerated value comes back as the very member object for x1 that the member
        // repository holds, not as its code text.
        Assert.Same(readScope.Resolve<IMemberRepository>().GetAll().Single(x => x.MemberCode.BusinessCode == "x1"), line[Fact(open, "c0010", "c0030")]);
        // Every filing indicator of the new report ends up both reported and filed.
        Assert.All(readScope.Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(report), x => Assert.True(x.IsReported && x.IsFiled));
    }

    /// <summary>
    /// Finds the fact column whose cell has exactly this one row code and this one column code;
    /// Single throws on no match or on several.
    /// </summary>
    private static IDdsFactColumn Fact(IDdsRepository repository, string row, string column) =>
        repository.DdsStructure.FactColumns.Single(x => x.Cell.CellCode.RowCodes.SequenceEqual([row]) && x.Cell.CellCode.ColumnCodes.SequenceEqual([column]));
}
