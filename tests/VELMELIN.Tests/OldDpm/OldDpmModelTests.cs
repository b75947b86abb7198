using Autofac;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using Xunit;
using Xunit.Abstractions;

namespace VELMELIN.Tests.OldDpm;

public class OldDpmModelTests : IClassFixture<OldDpmContainerFixture>
{
    private readonly OldDpmContainerFixture _fixture;
    private readonly ITestOutputHelper _out;

    public OldDpmModelTests(OldDpmContainerFixture fixture, ITestOutputHelper output) { _fixture = fixture; _out = output; }

    private T Resolve<T>() => _fixture.Container.Resolve<T>();

    [Fact]
    public void Probe()
    {
        var module = Resolve<IModuleRepository>().GetAll().Single();
        _out.WriteLine(module.ToString() + " " + module.Code);
        foreach (var g in Resolve<ITableGroupRepository>().GetRootModuleTableGroups(module.Code)) _out.WriteLine("group " + g.Code.ConceptCode);
        foreach (var t in Resolve<ITableRepository>().GetModuleTables(module.Code))
        {
            _out.WriteLine($"table {t.Code.ConceptCode} {string.Join(",", t.ExternalCodes)} shaded {t.TableShadedCells.Count()} label {string.Join(",", t.Label)}");
            foreach (var a in Resolve<IAxisRepository>().GetTableAxes(t.Code))
            {
                _out.WriteLine($"  axis {a.GetType().Name} {a.Code.ConceptCode} {a.AxisType}");
                if (a is IClosedAxis)
                    foreach (var o in Resolve<IOrdinateRepository>().GetRootClosedAxisOrdinates(a.Code))
                        _out.WriteLine($"    ord {o.Code.ConceptCode} {o.RowColumnCode} {string.Join(",", o.DimensionalCategorisations.Select(c => c.MemberCode.ConceptCode))}");
                if (a is IOpenAxis oa) _out.WriteLine($"    typed {oa.DimensionalCategorisation?.TypedDimensionCode?.ConceptCode} {oa.DimensionalCategorisation?.TypedDomainCode?.ConceptCode}");
            }
        }
        foreach (var d in Resolve<IDomainRepository>().GetAll()) _out.WriteLine($"domain {d.GetType().Name} {d.Code.ConceptCode} {(d as ITypedDomain)?.DataType} {(d as IExplicitDomain)?.DefaultMemberCode?.ConceptCode}");
        foreach (var m in Resolve<IMetricRepository>().GetAll()) _out.WriteLine($"metric {m.Code.ConceptCode} {m.DataType} {m.PeriodType} {m.BalanceType} {m.HierarchyCode?.ConceptCode}");
        foreach (var m in Resolve<IMemberRepository>().GetAll()) _out.WriteLine($"member {m.Code.DomainCode} {m.Code.ConceptCode}");
    }
}
