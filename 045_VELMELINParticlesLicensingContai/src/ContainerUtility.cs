/*
 * A facade over the container helpers that supplies its own base directory to the path and
 * availability checks. Download calls pass through unchanged, because the downloading helper gets
 * its base directory from its own constructor. That helper must therefore be built with the same
 * directory as this class, or the availability checks will look somewhere other than where files
 * were written. No state is kept beyond the injected references, so calls can come in any order.
 */
using System.Threading.Tasks;
using VELMELIN.Particles.Licensing.CommonUtilities;
using VELMELIN.Particles.Licensing.ContainerUtility.Helpers;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.ContainerUtility
{
    public sealed class ContainerUtility : IContainerUtility
    {
        private readonly string _baseDirectory;
        private readonly IDatabasePathHelper _databasePathHelper;
        private readonly IDatabaseCollectionCheckHelper _databaseCollectionCheckHelper;
        private readonly IDatabaseDownloadingHelper _databaseDownloadingHelper;

        public ContainerUtility(string baseDirectory, IDatabasePathHelper databasePathHelper, IDatabaseCollectionCheckHelper databaseCollectionCheckHelper,
            IDatabaseDownloadingHelper databaseDownloadingHelper)
        {
            _baseDirectory = baseDirectory;
            _databasePathHelper = databasePathHelper;
            _databaseCollectionCheckHelper = databaseCollectionCheckHelper;
            _databaseDownloadingHelper = databaseDownloadingHelper;
        }

        public void DownloadDatabaseCollection(ILicense license, IDatabaseCollection databaseCollection) => _databaseDownloadingHelper.DownloadDatabaseCollection(license, databaseCollection);

        public Task DownloadDatabaseCollectionAsync(ILicense license, IDatabaseCollection databaseCollection) => _databaseDownloadingHelper.DownloadDatabaseCollectionAsync(license, databaseCollection);

        public Task DownloadDatabaseAsync(ILicense license, IDatabase database, DatabaseType databaseType) => _databaseDownloadingHelper.DownloadDatabaseAsync(license, database, databaseType);

        /// <summary>
        /// Only resolves where the file would be. It does not check that the file exists.
        /// </summary>
        public string GetDatabasePath(IDatabase database) => _databasePathHelper.GetDatabasePath(database, _baseDirectory);

        public bool IsDatabaseCollectionAvailable(IDatabaseCollection databaseCollection) => _databaseCollectionCheckHelper.IsDatabaseCollectionAvailable(databaseCollection, _baseDirectory);

        /// <summary>
        /// The check runs synchronously on the calling thread, and the task returned is already
        /// completed.
        /// </summary>
        public Task<bool> IsDatabaseCollectionAvailableAsync(IDatabaseCollection databaseCollection) => Task.FromResult(IsDatabaseCollectionAvailable(databaseCollection));

        /// <summary>
        /// Checks for one file only, under the same base directory used by the collection check.
        /// </summary>
        public bool IsDatabaseAvailable(IDatabase container) => _databaseCollectionCheckHelper.IsDatabaseAvailable(container, _baseDirectory);
    }
}
