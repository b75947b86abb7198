using Autofac;
using Autofac.Features.ResolveAnything;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using VELMELIN.DatabaseConnection;
using VELMELIN.DatabaseConnection.Autofac;
using VELMELIN.DatabaseConnection.SQLKataAutofac;
using VELMELIN.DPM.DTO.Repository.Autofac;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Autofac;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.Particles.DDS.MappingUtility.Autofac;
using VELMELIN.Particles.DDS.Repository.Factory.Database.Autofac;
using VELMELIN.Particles.DDS.Structure.Factory.Autofac;
using VELMELIN.Particles.FilingIndicatorRepository.Database.Autofac;
using VELMELIN.Particles.ReportRepository.Database.Autofac;

namespace VELMELIN.Tests.Xbrl;

/// <summary>
/// The test container opened as 123's ServiceLocatorHelper.RegisterDatabase opens it (as
/// DdsContainerFixture), for the XBRL jobs. With oldMapping, the V2 mapping tables' marker table
/// is dropped, so the V1 layout is used.
/// </summary>
public sealed class XbrlContainerFixture : IDisposable
{
    private readonly TestContainer _testContainer = new();

    public XbrlContainerFixture() : this(false)
    {
    }

    internal XbrlContainerFixture(bool oldMapping)
    {
        Connection = new SqliteConnection("Data Source=:memory:");
        Connection.Open();
        Execute("ATTACH DATABASE @path AS [Data]", _testContainer.Path);
        if (oldMapping)
            Execute("DROP TABLE Datapoint_Address_Dimension_Member");

        var builder = new ContainerBuilder();
        builder
            .AddSqlKataIntegration()
            .AddDPMDatabaseExtractorIntegration()
            .AddDTORepositoryIntegrationAsInstancePerLifetimeScope()
            .AddDdsStructureFactoryCachedIntegration()
            .AddDatabaseDdsRepositoryFactoryIntegration(50)
            .AddDdsMappingUtilityIntegration()
            .AddDatabaseFilingIndicatorIntegration()
            .AddDatabaseReportRepositoryIntegration();
        builder.AddDatabaseIntegration(Connection, DatabaseType.SQLite);
        builder.RegisterGeneric(typeof(Logger<>)).As(typeof(ILogger<>)).InstancePerLifetimeScope();
        builder.RegisterInstance(new LoggerFactory()).As<ILoggerFactory>();
        builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
        Container = builder.Build();

        Container.Resolve<IDatabasePreparer>().Prepare();
    }

    public SqliteConnection Connection { get; }

    public IContainer Container { get; }

    private void Execute(string sql, string path = null)
    {
        using var command = Connection.CreateCommand();
        command.CommandText = sql;
        if (path != null)
            command.Parameters.AddWithValue("@path", path);
        command.ExecuteNonQuery();
    }

    public void Dispose()
    {
        Container.Dispose();
        Connection.Dispose();
        _testContainer.Dispose();
    }
}
