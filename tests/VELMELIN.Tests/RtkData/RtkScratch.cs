using Autofac;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Structure.Fabric;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using Xunit;
using Xunit.Abstractions;

namespace VELMELIN.Tests.RtkData;

public class RtkScratch : IClassFixture<RtkDataFixture>
{
    private readonly RtkDataFixture _f; private readonly ITestOutputHelper _o;
    public RtkScratch(RtkDataFixture f, ITestOutputHelper o) { _f = f; _o = o; }

    [Fact]
    public void Explore()
    {
        var reports = _f.Container.Resolve<IReportRepository>().GetAllReports().ToList();
        _o.WriteLine(string.Join(",", reports.Select(r => r.InstanceID + r.Name)));
        var report = reports.Single();
        var mapping = _f.Container.Resolve<IDDSMappingUtility>().GetMapping(report);
        foreach (var kv in mapping)
        {
            _o.WriteLine(kv.Key.TableCode.Code + " " + kv.Key.ContextTableName + " ctx:" + string.Join(",", kv.Key.ContextColumns.Select(c => c.ColumnName + ":" + c.DataType)) + " facts:" + string.Join(",", kv.Key.FactColumns.Select(c => c.FactTableName + "." + c.ColumnName + ":" + c.DataType + ":" + c.RcCode)));
            foreach (var row in kv.Value.Rows) _o.WriteLine("  row " + row.ID + ": " + string.Join(",", kv.Value.GetColums().Select(c => c + "=" + row[c])));
        }
        foreach (var t in _f.Container.Resolve<ITableRepository>().GetModuleTables(report.Module.Code))
        {
            var c = t.Code;
            var code = new VELMELIN.RTK.ViewStructure.Model.Code(c.FrameworkOwner, c.FrameworkCode, c.FrameworkRelease, c.TaxonomyOwner, c.TaxonomyCode, c.TaxonomyVersion, c.TaxonomyRelease, c.ConceptOwner, c.ConceptCode, c.Release);
            var ts = _f.Container.Resolve<TableStructureBuilder>().Build(code, report.InstanceID);
            _o.WriteLine(c.ConceptCode + " " + ts.GetTableType() + " rows:" + string.Join(",", ts.Rows.Select(h => h.Code + "/" + h.GetType().Name)) + " cols:" + string.Join(",", ts.Columns.Select(h => h.Code + "/" + h.GetType().Name)) + " sheets:" + ts.Sheets.Count + " greyouts:" + ts.Greyouts.Count);
            var copy = ts.Copy();
            _o.WriteLine("copy ok " + copy.Rows.Count);
        }
    }
}
