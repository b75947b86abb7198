/*
 * Reads the test container's model through the repositories that OldDpmContainerFixture registers.
 * xUnit shares that fixture across every test in the class, so these tests only read it. The
 * helpers resolve a repository on each call and find tables by concept code. They turn each
 * ordinate into a "code=member+member" string, so ordinate lists compare as plain arrays. The last
 * test alone changes data, on its own TestContainer copy, to show that extraction refuses an axis
 * orientation it does not know.
 */
using Autofac;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using Xunit;

namespace VELMELIN.Tests.OldDpm;

/// <summary>
/// The container's model as the RTK side reads it: extracted by 013 into the OLDDPM container and
/// served by the 067 repositories, through the program's registrations.
/// </summary>
public class OldDpmModelTests : IClassFixture<OldDpmContainerFixture>
{
    /// <summary>
    /// One fixture instance, and so one container and connection, for the whole class.
    /// </summary>
    private readonly OldDpmContainerFixture _fixture;

    public OldDpmModelTests(OldDpmContainerFixture fixture) => _fixture = fixture;

    private T Resolve<T>() => _fixture.Container.Resolve<T>();

    /// <summary>
    /// Single throws when no table, or more than one, has the code, so a wrong code fails the test
    /// at once.
    /// </summary>
    private ITable Table(string code) => Resolve<ITableRepository>().GetAll().Single(x => x.Code.ConceptCode == code);

    private IReadOnlyCollection<IAxis> Axes(string table) => Resolve<IAxisRepository>().GetTableAxes(Table(table).Code);

    /// <summary>
    /// Ordinate c0010 categorised by member mi1 becomes "c0010=mi1"; two categorisations would be
    /// joined as "c0010=a+b".
    /// </summary>
    private string[] Ordinates(IAxis axis) => Resolve<IOrdinateRepository>().GetRootClosedAxisOrdinates(axis.Code)
        .Select(o => o.RowColumnCode + "=" + string.Join("+", o.DimensionalCategorisations.Select(c => c.MemberCode.ConceptCode))).ToArray();

    [Fact]
    public void ModuleListsItsTableGroupAndTables()
    {
        var module = Resolve<IModuleRepository>().GetAll().Single();

        Assert.Equal("TF 1.0.0 - [MOD] Test module", module.ToString());
        Assert.Equal("T", Resolve<ITableGroupRepository>().GetRootModuleTableGroups(module.Code).Single().Code.ConceptCode);
        var tables = Resolve<ITableRepository>().GetModuleTables(module.Code);
        Assert.Equal(new[] { "T_01.01", "T_02.01" }, tables.Select(t => t.Code.ConceptCode));
        // ExternalCodes holds the numeric IDs under "DB" and the concept codes under "FI".
        Assert.Equal(new[] { "1", "2" }, tables.Select(t => t.ExternalCodes["DB"]));
        Assert.Equal(new[] { "T_01.01", "T_02.01" }, tables.Select(t => t.ExternalCodes["FI"]));
    }

    [Fact]
    public void ClosedTableHasItsAxesOrdinatesAndShadedCell()
    {
        var axes = Axes("T_01.01");

        Assert.All(axes, a => Assert.IsAssignableFrom<IClosedAxis>(a));
        Assert.Equal(new[] { "c0010=mi1", "c0020=pi1" }, Ordinates(axes.Single(a => a.AxisType == AxisOrientation.COLUMNS)));
        Assert.Equal(new[] { "r0010=x1", "r0020=x2" }, Ordinates(axes.Single(a => a.AxisType == AxisOrientation.ROWS)));
        var shaded = Table("T_01.01").TableShadedCells.Single();
        // The shaded cell is placed by one column and one row ordinate; sorting makes the check
        // independent of the order in which CellPositions returns them.
        Assert.Equal(new[] { "c0020", "r0020" }, shaded.CellPositions.Cast<IOrdinate>().Select(o => o.RowColumnCode).OrderBy(x => x));
    }

    [Fact]
    public void OpenTableHasATypedKeyAxis()
    {
        var axes = Axes("T_02.01");

        var key = Assert.IsAssignableFrom<IOpenAxis>(axes.Single(a => a.AxisType == AxisOrientation.ROWS));
        // The open key axis has concept code c0010 and is categorised by the typed dimension KEY
        // over the typed domain ID, which the domains test shows is a STRING domain.
        Assert.Equal("c0010", key.Code.ConceptCode);
        Assert.Equal("KEY", key.DimensionalCategorisation.TypedDimensionCode.ConceptCode);
        Assert.Equal("ID", key.DimensionalCategorisation.TypedDomainCode.ConceptCode);
        Assert.Equal(new[] { "c0020=mi1", "c0030=ei1" }, Ordinates(axes.Single(a => a.AxisType == AxisOrientation.COLUMNS)));
        Assert.Empty(Table("T_02.01").TableShadedCells);
    }

    [Fact]
    public void DomainsHaveTheirMembersDefaultAndDataType()
    {
        var domains = Resolve<IDomainRepository>().GetAll();

        var basis = Assert.IsAssignableFrom<IExplicitDomain>(domains.Single(d => d.Code.ConceptCode == "BA"));
        Assert.Equal("x0", basis.DefaultMemberCode.ConceptCode);
        // Members are expected in code order, with the default x0 among them.
        Assert.Equal(new[] { "x0", "x1", "x2" }, Resolve<IMemberRepository>().GetDomainMembers(basis.Code).Select(m => m.Code.ConceptCode));
        Assert.Equal(DataType.STRING, Assert.IsAssignableFrom<ITypedDomain>(domains.Single(d => d.Code.ConceptCode == "ID")).DataType);
    }

    [Fact]
    public void MetricsCarryTheirDataTypes()
    {
        var metrics = Resolve<IMetricRepository>().GetAll().ToDictionary(m => m.Code.ConceptCode);

        // PeriodType and BalanceType are nullable and are read with .Value here; the percentage
        // metric pi1 has no balance type.
        Assert.Equal((DataType.MONETARY, PeriodType.STOCK, BalanceType.DEBIT), (metrics["mi1"].DataType, metrics["mi1"].PeriodType.Value, metrics["mi1"].BalanceType.Value));
        Assert.Equal(DataType.PERCENTAGE, metrics["pi1"].DataType);
        Assert.Null(metrics["pi1"].BalanceType);
        Assert.Equal(DataType.ENUMERATION, metrics["ei1"].DataType);
        Assert.Equal("BA1", metrics["ei1"].HierarchyCode.ConceptCode);
    }

    [Fact]
    public void CodeThatIsNotThereIsRefused()
    {
        var code = Table("T_01.01").Code;

        // Every part of the real table code is copied and only the concept code changes to
        // T_09.99, so the failure can only come from the table being absent.
        Assert.Throws<TableNotFoundException>(() => Resolve<ITableRepository>().GetByCode(
            new FraTaxCode(code.FrameworkOwner, code.FrameworkCode, code.FrameworkRelease, code.TaxonomyOwner, code.TaxonomyCode, code.TaxonomyVersion, code.TaxonomyRelease, code.ConceptOwner, "T_09.99", code.Release)));
        Assert.Throws<DomainNotFoundException>(() => Resolve<IDomainRepository>().GetByCode(new Code("tst", "ZZ", null)));
    }

    [Fact]
    public void AxisOrientationMustBeAnUpperCaseLetter()
    {
        // A separate TestContainer, so the change does not touch the copy the fixture shares.
        using var container = new TestContainer();
        using var database = new SQLiteDatabase($"Data Source={container.Path}");
        // A lower-case "x" replaces the orientation of axis 1; extraction is expected to throw
        // NotImplementedException for it.
        database.ExecuteNonQuery("UPDATE mAxis SET AxisOrientation = ? WHERE AxisID = 1", "x");

        Assert.Throws<NotImplementedException>(() => new DpmDbExtractor(database).Extract());
    }
}
