/*
 * Downloads container files over REST into a base directory, one database at a time. Each download
 * goes to a temporary ".download" file beside the target. If the database is archived, that file
 * is extracted into the base directory. Otherwise it is moved onto the target path. On failure the
 * target is deleted, and the temporary file is always removed, so a failed run should leave
 * neither behind. The collection methods run the three containers one after another, data first.
 * If one of them fails, the remaining ones are not attempted.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using VELMELIN.Particles.Licensing.CommonUtilities;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using RestSharp;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public sealed class DatabaseDownloadingHelper : IDatabaseDownloadingHelper
    {
        /// <summary>
        /// The "{id}" placeholder is filled from the "id" URL-segment parameter that the request
        /// factory sets to the database's ID.
        /// </summary>
        public const string GET_DATA_CONTAINER_ENDPOINT = "/v1/RTK/Containers/DataContainer/{id}";
        public const string GET_MAPPING_CONTAINER_ENDPOINT = "/v1/RTK/Containers/MappingContainer/{id}";
        public const string GET_VALIDATION_CONTAINER_ENDPOINT = "/v1/RTK/Containers/ValidationContainer/{id}";

        private readonly string _baseDirectory;
        private readonly IRestSharpClientFactory _restSharpClientFactory;
        private readonly IRestSharpRequestFactory _restSharpRequestFactory;
        private readonly IDatabasePathHelper _databasePathHelper;
        private readonly ISevenZipHelper _sevenZipHelper;
        private readonly IFileWrapper _fileWrapper;

        public DatabaseDownloadingHelper(string baseDirectory, IRestSharpClientFactory restSharpClientFactory,
            IRestSharpRequestFactory restSharpRequestFactory, IDatabasePathHelper databasePathHelper,
            ISevenZipHelper sevenZipHelper, IFileWrapper fileWrapper)
        {
            _baseDirectory = baseDirectory;
            _restSharpClientFactory = restSharpClientFactory;
            _restSharpRequestFactory = restSharpRequestFactory;
            _databasePathHelper = databasePathHelper;
            _sevenZipHelper = sevenZipHelper;
            _fileWrapper = fileWrapper;
        }

        /// <summary>
        /// Blocks on the async version. GetResult rethrows the original exception rather than
        /// wrapping it in an AggregateException.
        /// </summary>
        public void DownloadDatabaseCollection(ILicense license, IDatabaseCollection databaseCollection) =>
            DownloadDatabaseCollectionAsync(license, databaseCollection).GetAwaiter().GetResult();

        public async Task DownloadDatabaseCollectionAsync(ILicense license, IDatabaseCollection databaseCollection)
        {
            // Each await finishes before the next container starts. A failure here means the
            // mapping and validation containers are never downloaded.
            await DownloadDatabaseAsync(license, databaseCollection.DataContainer, DatabaseType.DataContainer);
            await DownloadDatabaseAsync(license, databaseCollection.MappingContainer, DatabaseType.MappingContainer);
            await DownloadDatabaseAsync(license, databaseCollection.ValidationContainer, DatabaseType.ValidationContainer);
        }

        public async Task DownloadDatabaseAsync(ILicense license, IDatabase database, DatabaseType databaseType)
        {
            var (downloadPath, targetPath) = GetDownloadPath(database);

            try
            {
                // Stale files from an earlier run are cleared first, so a leftover target cannot
                // pass the existence check if this download fails.
                RemoveFileIfExists(downloadPath);
                RemoveFileIfExists(targetPath);

                // FileMode.Create truncates the file. ReadWrite access is needed because archived
                // data is read back from this same stream after the response has been written into
                // it.
                using (var file = _fileWrapper.Open(downloadPath, FileMode.Create, FileAccess.ReadWrite))
                {
                    var request = _restSharpRequestFactory.GetRestRequest(GetResource(databaseType), file, license, database);
                    // The request's response writer streams the body straight into the file during
                    // this call.
                    var response = await _restSharpClientFactory.GetRestClient().ExecuteAsync(request);

                    if (response.IsSuccessful)
                    {
                        if (database.IsArchived)
                        {
                            // After the copy the stream sits at its end, so it is rewound before
                            // the archive reader parses it from the start.
                            file.Seek(0, SeekOrigin.Begin);
                            _sevenZipHelper.Extract(file, _baseDirectory);
                        }
                    }
                    else
                    {
                        throw new ContainerDownloadingException(database, response.ErrorMessage);
                    }
                }

                // This runs after the using block so the stream is disposed and the file released
                // before it is moved. Archived downloads are not moved at all: only their
                // extracted entries remain, because the finally block deletes the temporary file.
                if (!database.IsArchived)
                {
                    _fileWrapper.Move(downloadPath, targetPath);
                }
            }
            catch (Exception)
            {
                // This also runs for ContainerDownloadingException. The bare throw then rethrows
                // the original exception with its stack trace intact.
                RemoveFileIfExists(targetPath);
                throw;
            }
            finally
            {
                // This runs on success and on failure alike, so no ".download" file survives the
                // call.
                RemoveFileIfExists(downloadPath);
            }
        }

        private string GetResource(DatabaseType databaseType)
        {
            switch (databaseType)
            {
                case DatabaseType.DataContainer:
                    return GET_DATA_CONTAINER_ENDPOINT;
                case DatabaseType.MappingContainer:
                    return GET_MAPPING_CONTAINER_ENDPOINT;
                case DatabaseType.ValidationContainer:
                    return GET_VALIDATION_CONTAINER_ENDPOINT;
                default:
                    // Reached only by values outside the three defined members, for example an
                    // integer cast to DatabaseType.
                    throw new ArgumentException("Invalid database type.", nameof(databaseType));
            }
        }

        private (string downloadPath, string targetPath) GetDownloadPath(IDatabase database)
        {
            return GetDownloadPath(database, _databasePathHelper.GetDatabasePath);
        }

        private (string downloadPath, string targetPath) GetDownloadPath(IDatabase database, Func<IDatabase, string, string> getTargetPath)
        {
            var targetPath = getTargetPath(database, _baseDirectory);
            // Example: a base directory of "C:\data" and a name of "geo.db" give the target
            // "C:\data\geo.db" and the download "C:\data\geo.db.download".
            return (downloadPath: targetPath + ".download", targetPath: targetPath);
        }

        private void RemoveFileIfExists(string pathToDelete)
        {
            if (_fileWrapper.Exists(pathToDelete)) _fileWrapper.Delete(pathToDelete);
        }
    }
}
