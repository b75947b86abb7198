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
using VELMELIN.Particles.ImportExport.ExcelPropertiesUtility.Writer;
using VELMELIN.Particles.ReportRepository.Database.Autofac;

namespace VELMELIN.Tests.ParticlesDds;

/// <summary>
/// The test container opened as 123's ServiceLocatorHelper.RegisterDatabase opens a container after
/// its licence check: an in-memory main database with the container attached as [Data], the
/// "Particles" registrations over that connection in the program's order, then Prepare(). A test
/// may change its own copy of the container before the registrations (e.g. drop the V2 XBRL
/// mapping tables so that the V1 layout is used).
/// </summary>
public sealed class DdsContainerFixture : IDisposable
{
    private readonly TestContainer _testContainer = new();

    public DdsContainerFixture() : this(null)
    {
    }

    internal DdsContainerFixture(string changeSql)
    {
        Connection = new SqliteConnection("Data Source=:memory:");
        Connection.Open();
        using (var attach = Connection.CreateCommand())
        {
            attach.CommandText = "ATTACH DATABASE @path AS [Data]";
            attach.Parameters.AddWithValue("@path", _testContainer.Path);
            attach.ExecuteNonQuery();
        }
        if (changeSql != null)
        {
            using var change = Connection.CreateCommand();
            change.CommandText = changeSql;
            change.ExecuteNonQuery();
        }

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
        builder.RegisterType<ReportPropertiesWriter>().As<IReportPropertiesWriter>();
        builder.RegisterGeneric(typeof(Logger<>)).As(typeof(ILogger<>)).InstancePerLifetimeScope();
        builder.RegisterInstance(new LoggerFactory()).As<ILoggerFactory>();
        builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
        Container = builder.Build();

        Container.Resolve<IDatabasePreparer>().Prepare();
    }

    public SqliteConnection Connection { get; }

    public IContainer Container { get; }

    public void Dispose()
    {
        Container.Dispose();
        Connection.Dispose();
        _testContainer.Dispose();
    }
}
