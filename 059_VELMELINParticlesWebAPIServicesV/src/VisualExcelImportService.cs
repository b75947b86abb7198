/*
 * Imports an input file into a newly created report store on a background task and returns that
 * store's ID. AddReport creates a storage entity, opens its data database, and builds a per-call
 * Autofac container through IImporterConfiguration. GetReport then resolves the module and creates
 * the report, after which the importer runs and the instance ID is recorded. On any exception the
 * storage entity is deleted and the exception rethrown, and the input file is deleted whether or
 * not the import succeeds.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.Helpers;
using VELMELIN.Particles.WebAPI.Services.Managers;
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ReportRepository;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services.VisualExcelImportService
{
    public class VisualExcelImportService : IVisualExcelImportService
    {
        private readonly IImporterConfiguration _importerConfiguration;
        private readonly IReportStorageManager _reportStorageManager;
        private readonly IDatabaseManager _databaseManager;

        public VisualExcelImportService(IImporterConfiguration importerConfiguration, IReportStorageManager reportStorageManager, IDatabaseManager databaseManager)
        {
            _importerConfiguration = importerConfiguration;
            _reportStorageManager = reportStorageManager;
            _databaseManager = databaseManager;
        }

        public Task<long> AddReport(DatabaseCollectionPaths databaseCollectionPaths, string inputFileName, string packageGUID, string moduleCode)
        {
            // Exceptions rethrown inside the lambda surface as a faulted task to the caller.
            var task = Task.Run(() =>
            {
                // Declared outside the try so the catch can tell whether creation had succeeded
                // before cleaning up.
                IReportStorageEntity storageEntity = null;
                try
                {
                    storageEntity = _reportStorageManager.Create(databaseCollectionPaths.DataContainerPath, databaseCollectionPaths.MappingContainerPath, databaseCollectionPaths.ValidationContainerPath, -1, packageGUID);
                    // The database is the outer using, so it is disposed after the container; the
                    // container does not dispose it because it is registered as externally owned.
                    using (var database = _databaseManager.GetDatabase(storageEntity.DataContainerPath, JournalMode.DELETE, storageEntity.MappingContainerPath, null))
                    using (var container = _importerConfiguration.GetContainer(database))
                    {
                        // Must run before the mapping lookup and import, which both depend on the
                        // created report.
                        var report = GetReport(container, moduleCode, inputFileName); 
                        var ddsMapping = container.Resolve<IDDSMappingUtility>().GetMapping(report);
                        container.Resolve<IImporter>(new NamedParameter("report", report), new NamedParameter("ddsStructures", ddsMapping)).Import(inputFileName);
                        // Records the instance ID produced by report creation against the storage
                        // entity.
                        _reportStorageManager.UpdateInstanceID(storageEntity.ID, packageGUID, report.InstanceID);
                    }
                    return storageEntity.ID;
                }
                catch (Exception)
                {
                    // Null when Create itself threw, in which case there is nothing to delete.
                    if (storageEntity != null)
                    {
                        _reportStorageManager.DeleteEntity(storageEntity.ID, packageGUID, true);
                    }
                    throw;
                }
                finally
                {
                    // Runs on success and failure alike, so the input file is removed either way.
                    if (!string.IsNullOrEmpty(inputFileName))
                    {
                        var deletingHelper = new DeletingHelper();
                        deletingHelper.DeleteFile(new FileInfo(inputFileName), 5);
                    }
                }
            });
            return task;
        }

        private IReport GetReport(IContainer container, string moduleCode, string fileName)
        {
            // Single throws if no module, or more than one, has the given concept code, which
            // fails the whole AddReport call.
            var module = container.Resolve<IModuleRepository>()
                .GetAll()
                .Single(x => x.Code.ConceptCode == moduleCode);

            var reportRepository = container.Resolve<IReportRepository>();
            var report = new Report(module, fileName);
            // Returns the repository's created report, not the local Report instance.
            return reportRepository.CreateNewReport(report);
        }
    }
}
