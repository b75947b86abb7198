/*
 * Resolves the data-point model repositories from the Autofac container that DdsContainerFixture
 * builds once for this class, and checks what they return for the test container. The tests cover
 * the module and its two tables, the axes, ordinates and cells of a closed and an open table, the
 * dictionary's dimensions, domains, members and hierarchy, the tables Prepare adds, and the
 * exceptions thrown for codes that are not there. One test builds its own fixture with an extra
 * row, so the shared container stays unchanged for the others.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Enums;
using Autofac;
using Xunit;
using VELMELIN.Tests.ParticlesDds;

namespace VELMELIN.Tests.DpmModel;

/// <summary>
/// The container's data-point model as every job reads it: extracted by 008 and served by the 006
/// repositories, through the registrations the desktop program uses.
/// </summary>
public class DpmModelTests : IClassFixture<DdsContainerFixture>
{
    private readonly DdsContainerFixture _fixture;

    public DpmModelTests(DdsContainerFixture fixture) => _fixture = fixture;

    /// <summary>
    /// Resolves from the class fixture's container, shared by every test in this class.
    /// </summary>
    private T Resolve<T>() => _fixture.Container.Resolve<T>();

    /// <summary>
    /// Single throws when no table, or more than one, carries the business code, so a missing table
    /// fails the test here.
    /// </summary>
    private ITable Table(string code) => Resolve<ITableRepository>().GetAll().Single(x => x.TableCode.BusinessCode == code);

    [Fact]
    public void ModuleListsItsTables()
    {
        var module = Resolve<IModuleRepository>().GetAll().Single();

        Assert.Equal("MOD", module.ModuleCode.BusinessCode);
        Assert.Equal("TF", module.ModuleCode.TaxonomyCode.FrameworkCode.BusinessCode);
        // Order() sorts the codes so the check does not depend on the order GetByParent returns
        // them in.
        Assert.Equal(["T 01.01", "T 02.01"], Resolve<ITableRepository>().GetByParent(module.ModuleCode).Select(x => x.TableCode.BusinessCode).Order());
        Assert.Equal("Balance", Resolve<ILabelRepository>().GetLabel(Table("T 01.01").TableCode));
    }

    [Fact]
    public void ModuleTableGroupOrdersHoldOnlyTheModulesGroups()
    {
        // The module lists the table T 01.01 beside its group T.
        using var fixture = new DdsContainerFixture("INSERT INTO mModuleBusinessTemplate VALUES (1, 2, 2);");
        // The separate fixture, disposed when the test ends, keeps the inserted row out of the
        // container the other tests share.
        var orders = fixture.Container.Resolve<IModuleTableGroupOrdersExtractor>().GetMappedObject(1);
        // Only one entry is expected, group T with order 1, although the module also lists table T
        // 01.01 itself.
        Assert.Equal([("T", 1)], orders.Select(x => (x.Key.Code, x.Value)));
    }

    [Fact]
    public void ClosedTableHasItsAxesOrdinatesAndCells()
    {
        var table = Table("T 01.01");
        // Cast throws if an axis is not closed, and ToDictionary throws if two axes share an
        // orientation.
        var axes = Resolve<IAxisRepository>().GetByParent(table.TableCode).Cast<IClosedAxis>().ToDictionary(x => x.AxisCode.Orientation);
        var ordinates = Resolve<IOrdinateRepository>();

        Assert.Equal([Orientation.X, Orientation.Y], axes.Keys.Order());
        Assert.Equal(["c0010", "c0020"], ordinates.GetByParent(axes[Orientation.X].AxisCode).Select(x => x.OrdinateCode.BusinessCode).Order());
        Assert.Equal(["r0010", "r0020"], ordinates.GetByParent(axes[Orientation.Y].AxisCode).Select(x => x.OrdinateCode.BusinessCode).Order());

        // Each cell: its row and column, its metric and the metric's data type; r0020/c0020 is shaded.
        var cells = Resolve<ICellRepository>().GetAll().Where(x => x.TableCellCode.TableCode == table.TableCode)
            .ToDictionary(x => $"{x.CellCode.RowCodes.Single()} {x.CellCode.ColumnCodes.Single()}");
        // Two rows by two columns give four cells, the shaded one included.
        Assert.Equal(4, cells.Count);
        Assert.Equal(("mi1", DataType.Monetary), Metric(cells["r0010 c0010"].MetricCode));
        Assert.Equal(("pi1", DataType.Percentage), Metric(cells["r0010 c0020"].MetricCode));
        Assert.Equal(("mi1", DataType.Monetary), Metric(cells["r0020 c0010"].MetricCode));
        Assert.True(cells["r0020 c0020"].IsShaded);
        // A shaded cell has no metric code, so Metric is not called for it; its code!.Value would
        // throw.
        Assert.Null(cells["r0020 c0020"].MetricCode);

        // Single: cell r0020/c0010 has exactly one categorisation, dimension BAS with member x2.
        var categorisation = Resolve<ICategorisationRepository>().GetCategorisations(cells["r0020 c0010"].TableCellCode).Single();
        Assert.Equal(("BAS", "x2"), (categorisation.ExplicitDimensionCode.BusinessCode, categorisation.MemberCode.BusinessCode));
    }

    [Fact]
    public void OpenTableHasATypedKeyColumn()
    {
        var table = Table("T 02.01");
        var axes = Resolve<IAxisRepository>().GetByParent(table.TableCode).ToList();

        // In the open table the Y axis is open and carries the typed key dimension KEY at ordinate
        // c0010, while X stays closed.
        var openAxis = Assert.IsAssignableFrom<IOpenAxis>(axes.Single(x => x.AxisCode.Orientation == Orientation.Y));
        Assert.Equal("KEY", openAxis.TypedCategorisation.TypedDimensionCode.BusinessCode);
        Assert.Equal("c0010", openAxis.OrdinateCode.BusinessCode);
        Assert.False(openAxis.IsOptional);
        Assert.IsAssignableFrom<IClosedAxis>(axes.Single(x => x.AxisCode.Orientation == Orientation.X));

        var cells = Resolve<ICellRepository>().GetAll().Where(x => x.TableCellCode.TableCode == table.TableCode)
            .ToDictionary(x => x.CellCode.ColumnCodes.Single());
        // The cells are keyed by column; every one has c0010, the key's ordinate, as its only row
        // code.
        Assert.All(cells.Values, x => Assert.Equal(["c0010"], x.CellCode.RowCodes));
        Assert.Equal(("mi1", DataType.Monetary), Metric(cells["c0020"].MetricCode));
        Assert.Equal(("ei1", DataType.Enumeration), Metric(cells["c0030"].MetricCode));
    }

    [Fact]
    public void DictionaryHasDimensionsDomainsMembersAndHierarchy()
    {
        // The metric dimension is no dimension of the dictionary.
        var dimensions = Resolve<IDimensionRepository>().GetAll().ToDictionary(x => x.DimensionCode.BusinessCode);
        Assert.Equal(["BAS", "CUS", "KEY"], dimensions.Keys.Order());
        Assert.IsType<TypedDimension>(dimensions["KEY"]);
        Assert.Equal("x0", Assert.IsType<ExplicitDimension>(dimensions["BAS"]).DefaultMemberCode?.BusinessCode);

        var domains = Resolve<IDomainRepository>();
        var basis = Assert.IsType<ExplicitDomain>(domains.GetByCode(dimensions["BAS"].DimensionCode.DomainCode));
        Assert.Equal(["x0", "x1", "x2"], basis.MemberCodes.Select(x => x.BusinessCode).Order());
        Assert.Equal(DataType.String, domains.GetByCode(dimensions["KEY"].DimensionCode.DomainCode).DataType);

        var member = Resolve<IMemberRepository>().GetByCode(basis.MemberCodes.Single(x => x.BusinessCode == "x1"));
        // The QName prints as prefix:code, and its namespace is read separately.
        Assert.Equal("tst_BA:x1", member.QName.ToString());
        Assert.Equal("http://www.example.com/xbrl/tst/dict/BA", member.QName.Namespace);

        // The enumeration metric lists its hierarchy flat: the root first, then its children.
        var enumeration = Resolve<IMetricRepository>().GetAll().Single(x => x.MemberCode.BusinessCode == "ei1");
        var nodes = Resolve<IHierarchyNodeRepository>().GetFlatHierarchyNodes(enumeration.MemberCode).ToList();
        Assert.Equal("x0", nodes[0].MemberCode.BusinessCode);
        // Order numbers run 1 to 3 through the flat list; Level is 1 for the root and 2 for both
        // children.
        Assert.Equal([("x0", 1, 1), ("x1", 2, 2), ("x2", 3, 2)], nodes.OrderBy(x => x.Order).Select(x => (x.MemberCode.BusinessCode, x.Order, x.Level)));
        // Compared as sets, the root's ChildCodes are exactly the two other nodes, whatever their
        // order.
        Assert.Equal(nodes.Skip(1).Select(x => x.HierarchyNodeCode).ToHashSet(), nodes[0].ChildCodes.ToHashSet());
    }

    [Fact]
    public void PrepareCompletesTheContainer()
    {
        // The fixture ran Prepare(); it made the tables the extractors read in the container's schema.
        using var command = _fixture.Connection.CreateCommand();
        // Queries the schema attached as Data on the fixture's connection; ordering by name gives
        // a fixed list to compare.
        command.CommandText = "SELECT name FROM [Data].sqlite_schema WHERE type = 'table' AND name IN ('mGetNamespacesPrefixes', 'mRelease', 'mConceptToRelease', 'mConceptToMatterId', 'mModuleJsonSchemaRef') ORDER BY name";
        using var reader = command.ExecuteReader();
        var tables = new List<string>();
        while (reader.Read())
            tables.Add(reader.GetString(0));
        Assert.Equal(["mConceptToMatterId", "mConceptToRelease", "mGetNamespacesPrefixes", "mModuleJsonSchemaRef", "mRelease"], tables);
    }

    [Fact]
    public void CodeThatIsNotThereIsRefused()
    {
        // A table code with the taxonomy and owner of T 01.01 but a business code the container
        // does not hold.
        var missing = new TableCode("T 99.99", Table("T 01.01").TableCode.TaxonomyCode, Table("T 01.01").TableCode.OwnerCode);

        // Each repository refuses an unknown code with its own exception: IndexOutOfRangeException
        // from tables, KeyNotFoundException from labels, ArgumentOutOfRangeException for hierarchy
        // nodes of a non-enumeration metric.
        Assert.Throws<IndexOutOfRangeException>(() => Resolve<ITableRepository>().GetByCode(missing));
        Assert.Throws<KeyNotFoundException>(() => Resolve<ILabelRepository>().GetLabel(missing));
        // Only an enumeration metric has hierarchy nodes.
        var monetary = Resolve<IMetricRepository>().GetAll().Single(x => x.MemberCode.BusinessCode == "mi1");
        Assert.Throws<ArgumentOutOfRangeException>(() => Resolve<IHierarchyNodeRepository>().GetFlatHierarchyNodes(monetary.MemberCode));
    }

    /// <summary>
    /// Looks a metric up by a cell's metric code and returns its business code and data type; a
    /// cell without a metric makes code!.Value throw InvalidOperationException.
    /// </summary>
    private (string, DataType) Metric(MemberCode? code)
    {
        var metric = Resolve<IMetricRepository>().GetByCode(code!.Value);
        return (metric.MemberCode.BusinessCode, metric.DataType);
    }
}
