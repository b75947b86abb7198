using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.Particles.WebAPI.Services.ContainerManagementService;
using VELMELIN.Particles.WebAPI.Services.ContainerManagementService.ReportDTOs;
using VELMELIN.Particles.WebAPI.Services.Managers;

namespace VELMELIN.Tests.WebServices;

/// <summary>
/// What a web host gives the services: a ReportStorageManager over
/// a data and a result folder, a database manager and 053's AutofacRepositoryConfiguration. The test
/// container is stored once per report of it (one shared data copy), each record pointing at its report.
/// </summary>
public sealed class WebServiceHost : IDisposable
{
    public const string PackageGUID = "test-package";

    private readonly TestContainer _testContainer = new();
    private readonly string _folder = Path.Combine(Path.GetTempPath(), $"velmelin-web-{Guid.NewGuid():N}");

    public WebServiceHost(params int[] instanceIDs)
    {
        Directory.CreateDirectory(_folder);
        StorageManager = new ReportStorageManager(_folder, _folder);
        Service = new ContainerManagementService(StorageManager, new BehindTheKeyDatabaseManager(), new AutofacRepositoryConfiguration());
        IDs = StorageManager.Create(instanceIDs.Length, _testContainer.Path, _testContainer.Path, _testContainer.Path, -1, PackageGUID).Select(x => x.ID).ToArray();
        for (var i = 0; i < IDs.Length; i++)
        {
            StorageManager.UpdateInstanceID(IDs[i], PackageGUID, instanceIDs[i]);
        }
    }

    public ReportStorageManager StorageManager { get; }

    public ContainerManagementService Service { get; }

    /// <summary>
    /// The storage IDs, in the order of the instance IDs given.
    /// </summary>
    public long[] IDs { get; }

    public string Folder => _folder;

    public void Dispose()
    {
        StorageManager.Dispose();
        _testContainer.Dispose();
        System.Data.SQLite.SQLiteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }

    /// <summary>
    /// 053's DatabaseManager from the step after the container key: the key (093 BaseInfo) is not in
    /// this code, so the unencrypted container is attached without it, as [Data] (it holds the
    /// mapping and validation tables itself).
    /// </summary>
    private sealed class BehindTheKeyDatabaseManager : IDatabaseManager
    {
        public IDatabase GetDatabase(string dataContainerPath, JournalMode journalMode, string mappingContainerPath = null, string validationContainerPath = null)
        {
            var database = new SQLiteDatabase("Data Source=:memory:;Version=3;");
            database.ExecuteNonQuery("ATTACH DATABASE ? AS [Data]", dataContainerPath);
            return database;
        }
    }
}
