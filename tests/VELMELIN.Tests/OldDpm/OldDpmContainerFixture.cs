using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;

namespace VELMELIN.Tests.OldDpm;

/// <summary>
/// The test container attached as [Data] to an in-memory IDatabase, as the program attaches a
/// container after its licence check, with the OLDDPM extractor and the RTK DTO repositories
/// registered as the web services and the desktop program register them.
/// </summary>
public sealed class OldDpmContainerFixture : IDisposable
{
    private readonly TestContainer _testContainer = new();

    public OldDpmContainerFixture()
    {
        Database = new SQLiteDatabase("Data Source=:memory:");
        Database.ExecuteNonQuery("ATTACH DATABASE ? AS [Data]", _testContainer.Path);

        var builder = new ContainerBuilder();
        builder.RegisterInstance(Database).As<IDatabase>().ExternallyOwned();
        builder.AddDpmDbExtractorIntegration();
        builder.AddDTOObjectModelIntegration();
        Container = builder.Build();
    }

    public IDatabase Database { get; }

    public IContainer Container { get; }

    public void Dispose()
    {
        Container.Dispose();
        Database.Dispose();
        _testContainer.Dispose();
    }
}
