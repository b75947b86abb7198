using System.Globalization;
using Autofac;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Tests.ParticlesDds;

namespace VELMELIN.Tests.Excel;

/// <summary>
/// The test container opened as the program opens it (<see cref="DdsContainerFixture"/>), with the
/// taxonomy's Visual Excel template stored in mTaxonomy.ExcelTemplate.
/// </summary>
public sealed class ExcelContainerFixture : IDisposable
{
    public ExcelContainerFixture()
    {
        using var command = Dds.Connection.CreateCommand();
        command.CommandText = "UPDATE mTaxonomy SET ExcelTemplate = @template WHERE TaxonomyCode = @taxonomy AND Version = @version";
        command.Parameters.AddWithValue("@template", VisualExcelTemplate.Build());
        command.Parameters.AddWithValue("@taxonomy", "TF");
        command.Parameters.AddWithValue("@version", "1.0.0");
        command.ExecuteNonQuery();
    }

    public DdsContainerFixture Dds { get; } = new();

    public IContainer Container => Dds.Container;

    /// <summary>
    /// The filled sample report of the test container.
    /// </summary>
    public IReport SampleReport => Container.Resolve<IReportRepository>().GetReportById(100);

    /// <summary>
    /// The data of the sample report (tests/data/030_dds.sql) as <see cref="Values"/> gives it.
    /// </summary>
    public static readonly string[] SampleValues =
        ["T 01.01: r0010c0010=1500.25, r0010c0020=0.125, r0020c0010=2500", "T 02.01: c0010c0020=300, c0010c0030=x1, key=L1"];

    /// <summary>
    /// A new, empty report of the sample's module, as the import wizard creates it before the import.
    /// </summary>
    public IReport NewReport()
    {
        var sample = SampleReport;
        var draft = new DraftReport(sample.Module, "Imported", sample.Scheme, "5299000000000000TS03", sample.Date, sample.Currency);
        Container.Resolve<IReportRepository>().CreateNewReport(draft);
        return draft;
    }

    /// <summary>
    /// Runs an import as 102's Net6 importers do: in a child scope with the importer's registrations,
    /// on the report read again by its ID, its DDS mapping and its filing indicators.
    /// </summary>
    public void Import(IReport target, Action<ContainerBuilder> registrations, Action<ILifetimeScope, IEnumerable<IDdsRepository>, IEnumerable<IFilingIndicator>> import)
    {
        using var scope = Container.BeginLifetimeScope(registrations);
        var report = scope.Resolve<IReportRepository>().GetReportById(target.InstanceId);
        import(scope, scope.Resolve<IDdsMappingUtility>().GetDdsMapping(report).Values, scope.Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(report));
    }

    /// <summary>
    /// A report's stored data, one line per table row: "table: cell=value, ..." (the key of an open
    /// table as "key", members by code), sorted.
    /// </summary>
    public IEnumerable<string> Values(IReport report) => Container.Resolve<IDdsMappingUtility>().GetDdsMapping(report)
        .SelectMany(table => table.Value.Rows.Select(row => table.Key.Table.TableCode.BusinessCode + ": " + string.Join(", ",
            table.Key.ContextColumns.Cast<IDdsColumn>().Concat(table.Key.FactColumns).Where(column => row[column] != null)
                .Select(column => $"{Code(column)}={Text(row[column])}").Order())))
        .Order().ToList();

    private static string Code(IDdsColumn column) => column is IDdsFactColumn fact
        ? string.Concat(fact.Cell.CellCode.RowCodes.Concat(fact.Cell.CellCode.ColumnCodes))
        : "key";

    private static string Text(object value) => value is IMember member
        ? member.MemberCode.BusinessCode
        : Convert.ToString(value, CultureInfo.InvariantCulture);

    public void Dispose() => Dds.Dispose();
}
