using System.IO.Compression;
using Autofac;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.ImportExport.XBRL.Export.Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Export;
using VELMELIN.Particles.ImportExport.XbrlCsv.Export.Autofac;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Tests.Xbrl;
using Xunit;
using Xunit.Abstractions;

namespace VELMELIN.Tests.XbrlCsv;

public class XbrlCsvExportImportTests : IClassFixture<XbrlContainerFixture>
{
    private readonly XbrlContainerFixture _fixture;
    private readonly ITestOutputHelper _out;

    public XbrlCsvExportImportTests(XbrlContainerFixture fixture, ITestOutputHelper output) { _fixture = fixture; _out = output; }

    internal static byte[] ExportSampleReport(XbrlContainerFixture fixture)
    {
        using var scope = fixture.Container.BeginLifetimeScope(builder => builder.AddXbrlCsvExport().AddXbrlExport());
        var report = scope.Resolve<IReportRepository>().GetReportById(100);
        using var stream = new MemoryStream();
        scope.Resolve<IReportBuilder>().Export(report, scope.Resolve<IDdsMappingUtility>().GetDdsMapping(report), stream);
        return stream.ToArray();
    }

    [Fact]
    public void Dump()
    {
        using var zip = new ZipArchive(new MemoryStream(ExportSampleReport(_fixture)));
        foreach (var e in zip.Entries)
        {
            _out.WriteLine("== " + e.FullName);
            _out.WriteLine(new StreamReader(e.Open()).ReadToEnd());
        }
    }
}
