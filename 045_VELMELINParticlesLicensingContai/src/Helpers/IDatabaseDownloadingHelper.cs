/*
 * Contract for fetching containers with a license, either a whole collection at once or a single
 * database of a stated type.
 */
using System.Threading.Tasks;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public interface IDatabaseDownloadingHelper
    {
        void DownloadDatabaseCollection(ILicense license, IDatabaseCollection databaseCollection);

        Task DownloadDatabaseCollectionAsync(ILicense license, IDatabaseCollection databaseCollection);

        Task DownloadDatabaseAsync(ILicense license, IDatabase database, DatabaseType databaseType);
    }
}
