/*
 * Imports a batch of XBRL files into report storage. For each file it creates a storage entity and
 * opens that entity's data database. It then builds an importer container for that database,
 * imports the file and records the resulting instance ID. If any file fails, every entity created
 * for the batch is deleted before the error propagates, and the input files are deleted in all
 * cases. It can also read a file's entity scheme and identifier without importing it.
 */
using VELMELIN.Particles.WebAPI.Services.Managers;
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.Particles.WebAPI.Services.XbrlImportService.XBRLImport;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility;
using VELMELIN.RTK.ReportRepository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services.XbrlImportService
{
    public sealed class XbrlImportService : IXbrlImportService
    {
        private readonly IReportStorageManager _reportStorageManager;
        private readonly IDatabaseManager _databaseManager;
        private readonly IImportHelper _importHelper;
        private readonly IImporterConfiguration _importerConfiguration;

        public XbrlImportService(IReportStorageManager reportStorageManager,
                                 IDatabaseManager databaseManager,
                                 IImportHelper importHelper,
                                 IImporterConfiguration importerConfiguration)
        {
            _reportStorageManager = reportStorageManager;
            _databaseManager = databaseManager;
            _importHelper = importHelper;
            _importerConfiguration = importerConfiguration;
        }

        public Task<IEnumerable<long>> AddReport(DatabaseCollectionPaths databaseCollectionPaths,
                                                 IEnumerable<string> inputFileNames,
                                                 string licenseKey,
                                                 string packageGUID)
        {
            // The synchronous import work runs on the thread pool, so callers get a task they can
            // await.
            return Task.Run<IEnumerable<long>>(() =>
            {
                // Declared outside the try so the catch block can see which entities were created.
                // It stays null if Create itself throws, and then nothing is deleted.
                IEnumerable<IReportStorageEntity> reportStorageEntities = null;

                try
                {
                    // One entity is requested for each input file, so entity i pairs with file i
                    // in the loop below; both sequences are read by index with ElementAt.
                    reportStorageEntities = _reportStorageManager.Create(inputFileNames.Count(), databaseCollectionPaths.DataContainerPath, databaseCollectionPaths.MappingContainerPath, databaseCollectionPaths.ValidationContainerPath, -1, packageGUID);

                    for (int i = 0; i < reportStorageEntities.Count(); i++)
                    {
                        var reportStorageEntity = reportStorageEntities.ElementAt(i);
                        var inputFileName = inputFileNames.ElementAt(i);
                        // Each file gets its own database and container, and both are disposed
                        // before the next file. Each import therefore resolves its services only
                        // against that entity's database.
                        using (var database = _databaseManager.GetDatabase(reportStorageEntity.DataContainerPath, JournalMode.DELETE, reportStorageEntity.MappingContainerPath, null))
                        {
                            // EUR is the default for the whole container; ImportHelper still
                            // passes the currency read from the file when it resolves the
                            // importer.
                            using (var container = _importerConfiguration.GetContainer(database, "EUR"))
                            {
                                var report = _importHelper.Import(inputFileName, container);
                                // Stores the imported report's instance ID on the entity created
                                // for this file.
                                _reportStorageManager.UpdateInstanceID(reportStorageEntity.ID, packageGUID, report.InstanceID);
                            }
                        }
                    }

                    // ToList builds the list of IDs before the task completes.
                    return reportStorageEntities.Select(x => x.ID).ToList();
                }
                catch
                {
                    // On a failure with any file, all entities of the batch are removed, including
                    // those already imported, and then the original exception is rethrown.
                    if (reportStorageEntities != null)
                    {
                        foreach (var reportStorageEntity in reportStorageEntities)
                        {
                            _reportStorageManager.DeleteEntity(reportStorageEntity.ID, packageGUID, true);
                        }
                    }
                    throw;
                }
                finally
                {
                    // Runs after both success and failure, so the input files are removed either
                    // way; null or empty names are skipped.
                    foreach (var inputFileName in inputFileNames)
                    {
                        if (!string.IsNullOrEmpty(inputFileName))
                        {
                            new Helpers.DeletingHelper().DeleteFile(new FileInfo(inputFileName), 5);
                        }
                    }
                }
            });
        }

        public Task<(string scheme, string identifier)> GetEntityIdentifier(string inputFileName)
        {
            return Task.Run(() =>
            {
                // Built directly, with null for its other two arguments, without a container or
                // database.
                var reportUtility = new XBRLReportUtility(inputFileName, null, null);
                var entityIdentifier = reportUtility.GetEntityIdentifier();
                // Returned in (scheme, identifier) order, which is the reverse of the argument
                // order of the ReportInfo constructor in ImportHelper.
                return (entityIdentifier.Scheme, entityIdentifier.Identifier);
            });
        }
    }
}
