/*
 * Decides whether databases are present on disk. It resolves each one's path through the path
 * helper and asks the file wrapper whether that file exists. Only existence is tested, not content
 * or version.
 */
using VELMELIN.Particles.Licensing.CommonUtilities;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public sealed class DatabaseCollectionCheckHelper : IDatabaseCollectionCheckHelper
    {
        private readonly IFileWrapper _fileWrapper;
        private readonly IDatabasePathHelper _databasePathHelper;

        public DatabaseCollectionCheckHelper(IFileWrapper fileWrapper, IDatabasePathHelper databasePathHelper)
        {
            _fileWrapper = fileWrapper;
            _databasePathHelper = databasePathHelper;
        }

        public bool IsDatabaseCollectionAvailable(IDatabaseCollection databaseCollection, string baseDirectory)
        {
            // The && operators short-circuit in the order data, mapping, validation. The first
            // missing file returns false, and later containers are not checked.
            return IsDatabaseAvailable(databaseCollection.DataContainer, baseDirectory) &&
                   IsDatabaseAvailable(databaseCollection.MappingContainer, baseDirectory) &&
                   IsDatabaseAvailable(databaseCollection.ValidationContainer, baseDirectory);
        }

        public bool IsDatabaseAvailable(IDatabase container, string baseDirectory) =>
            _fileWrapper.Exists(_databasePathHelper.GetDatabasePath(container, baseDirectory));
    }
}
