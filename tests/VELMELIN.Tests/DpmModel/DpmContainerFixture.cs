using Autofac;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using VELMELIN.DatabaseConnection;
using VELMELIN.DatabaseConnection.Autofac;
using VELMELIN.DatabaseConnection.SQLKataAutofac;
using VELMELIN.DPM.DTO.Repository.Autofac;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Autofac;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

namespace VELMELIN.Tests.DpmModel;

/// <summary>
/// The test container opened as the desktop program opens a container after its licence check
/// (123 ServiceLocatorHelper.RegisterDatabase): an in-memory main database with the container
/// attached as [Data], the "Particles" registrations over that connection, then Prepare().
/// </summary>
public sealed class DpmContainerFixture : IDisposable
{
    private readonly TestContainer _testContainer = new();

    public DpmContainerFixture()
    {
        Connection = new SqliteConnection("Data Source=:memory:");
        Connection.Open();
        using (var attach = Connection.CreateCommand())
        {
            attach.CommandText = "ATTACH DATABASE @path AS [Data]";
            attach.Parameters.AddWithValue("@path", _testContainer.Path);
            attach.ExecuteNonQuery();
        }

        var builder = new ContainerBuilder();
        builder
            .AddSqlKataIntegration()
            .AddDPMDatabaseExtractorIntegration()
            .AddDTORepositoryIntegrationAsInstancePerLifetimeScope();
        builder.AddDatabaseIntegration(Connection, DatabaseType.SQLite);
        builder.RegisterGeneric(typeof(Logger<>)).As(typeof(ILogger<>)).InstancePerLifetimeScope();
        builder.RegisterInstance(new LoggerFactory()).As<ILoggerFactory>();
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
