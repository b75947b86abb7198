/*
 * Public surface for checking whether license containers are present locally, downloading them
 * with a license, and resolving their file paths.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using VELMELIN.Particles.Licensing.ContainerUtility.Helpers;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.ContainerUtility
{
    public interface IContainerUtility
    {
        bool IsDatabaseCollectionAvailable(IDatabaseCollection databaseCollection);

        /// <summary>
        /// An asynchronous form of the collection availability check.
        /// </summary>
        Task<bool> IsDatabaseCollectionAvailableAsync(IDatabaseCollection databaseCollection);

        bool IsDatabaseAvailable(IDatabase container);

        void DownloadDatabaseCollection(ILicense license, IDatabaseCollection databaseCollection);

        Task DownloadDatabaseCollectionAsync(ILicense license, IDatabaseCollection databaseCollection);

        Task DownloadDatabaseAsync(ILicense license, IDatabase database, DatabaseType databaseType);

        string GetDatabasePath(IDatabase database);
    }
}
