/*
 * Builds one Autofac container over a single in-memory SQLite connection. A temporary container
 * file is attached to that connection under the schema name Data. The constructor keeps a fixed
 * order: the field initializer creates the file, the connection attaches it, and only then are the
 * integrations and repositories registered and the container built. The same Database object goes
 * to the integrations and is exposed to tests, so tests can build their own components over the
 * connection the container uses. Dispose releases the container before the file is removed.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Repository;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Repositories;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ReportRepository.SQLite.ReportRepository;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;

namespace VELMELIN.Tests.RtkData;

/// <summary>
/// The test container attached as [Data] to an in-memory 001 SQLiteDatabase, as the desktop program
/// opens a container after its licence check, with the RTK registrations of 123's
/// ServiceLocatorHelper.RegisterDatabase in the program's order.
/// </summary>
public sealed class RtkDataFixture : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so the file exists with its scripts
    /// applied before the ATTACH below reads its path.
    /// </summary>
    private readonly TestContainer _testContainer = new();

    public RtkDataFixture()
    {
        // A :memory: database lives only as long as this connection, and the test data comes from
        // the file attached next rather than from the main database.
        Database = new SQLiteDatabase("Data Source=:memory:;Version=3;");
        // ATTACH applies to this one connection, so it runs on the same Database object that is
        // handed to AddDatabaseIntegration below. The path is bound as a parameter, not spliced
        // into the SQL.
        Database.ExecuteNonQuery("ATTACH DATABASE ? AS [Data]", _testContainer.Path);

        var builder = new ContainerBuilder();
        builder
            .AddDatabaseIntegration(Database)
            .AddDpmDbExtractorIntegration()
            .AddDDSStructureBuilderIntegration()
            .AddDatabaseDDSRepositoryIntegration()
            .AddDDSMappingUtilityIntegration();

        builder.RegisterType<AxisRepository>().As<IAxisRepository>();
        builder.RegisterType<DimensionRepository>().As<IDimensionRepository>();
        builder.RegisterType<DomainRepository>().As<IDomainRepository>();
        builder.RegisterType<FrameworkRepository>().As<IFrameworkRepository>();
        builder.RegisterType<HierarchyNodeRepository>().As<IHierarchyNodeRepository>();
        builder.RegisterType<HierarchyRepository>().As<IHierarchyRepository>();
        builder.RegisterType<MemberRepository>().As<IMemberRepository>();
        builder.RegisterType<MetricHierarchyNodeRepository>().As<IMetricHierarchyNodeRepository>();
        builder.RegisterType<MetricHierarchyRepository>().As<IMetricHierarchyRepository>();
        builder.RegisterType<MetricRepository>().As<IMetricRepository>();
        builder.RegisterType<ModuleRepository>().As<IModuleRepository>();
        builder.RegisterType<OrdinateRepository>().As<IOrdinateRepository>();
        builder.RegisterType<TableGroupRepository>().As<ITableGroupRepository>();
        builder.RegisterType<TableRepository>().As<ITableRepository>();
        builder.RegisterType<TaxonomyRepository>().As<ITaxonomyRepository>();
        builder.RegisterType<SQLiteReportRepository>().As<IReportRepository>();
        builder.RegisterType<SQLiteFilingIndicatorRepository>().As<IFilingIndicatorRepository>();
        builder.RegisterType<TableStructureBuilder>();
        // Lets Resolve build any concrete class that has no registration of its own, such as the
        // builders and fabrics the tests resolve directly. Types registered above keep their own
        // registrations.
        builder.RegisterSource(new Autofac.Features.ResolveAnything.AnyConcreteTypeNotAlreadyRegisteredSource());
        Container = builder.Build();
    }

    public IDatabase Database { get; }

    public IContainer Container { get; }

    public void Dispose()
    {
        // The container goes first, so the components it created are released while the attached
        // file still exists.
        Container.Dispose();
        _testContainer.Dispose();
    }
}
