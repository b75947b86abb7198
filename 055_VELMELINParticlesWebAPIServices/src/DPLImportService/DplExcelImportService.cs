/*
 * Imports a datapoint list file into a newly created report store and returns the store's ID.
 * AddReport creates the storage entity, opens its data database and builds a container through the
 * importer configuration. GetReport then reads module, period, currency and identifier from the
 * file and creates the report. The report's DDS mapping goes into a child scope for the importer,
 * the imported rows are committed and filing indicators are set for tables that received data. A
 * failure removes the storage entity, and a non-empty input file name has its file deleted whether
 * or not the import succeeded.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.DPLExcelImportService;
using VELMELIN.Particles.WebAPI.Services.DplImportService;
using VELMELIN.Particles.WebAPI.Services.Helpers;
using VELMELIN.Particles.WebAPI.Services.Managers;
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Readers;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Readers.Helpers;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ReportRepository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DPM.DTO.Model;
using DDSMapping = VELMELIN.RTK.DDS.MappingUtility.DDSMapping;
using Report = VELMELIN.RTK.ReportRepository.SQLite.Models.Report;

namespace VELMELIN.Particles.WebAPI.Services.DPLImportService
{
    public sealed class DplExcelImportService : IDplExcelImportService
    {
        private readonly IImporterConfiguration _importerConfiguration;
        private readonly IReportStorageManager _reportStorageManager;
        private readonly IDatabaseManager _databaseManager;
        /// <summary>
        /// Fallback when the reader yields no currency: a file without a currency value gives a
        /// report in EUR.
        /// </summary>
        private const string DEFAULT_CURRENCY = "EUR";

        public DplExcelImportService(IImporterConfiguration importerConfiguration, IReportStorageManager reportStorageManager, IDatabaseManager databaseManager)
        {
            _importerConfiguration = importerConfiguration;
            _reportStorageManager = reportStorageManager;
            _databaseManager = databaseManager;
        }


        /// <summary>
        /// Runs the whole import on the thread pool; after cleanup, the returned task faults with
        /// the original exception.
        /// </summary>
        public Task<long> AddReport(DatabaseCollectionPaths databaseCollectionPaths, string inputFileName, string licenseKey, string packageGUID)
        {
            return Task.Run(() =>
            {
                IReportStorageEntity report = null;
                try
                {
                    // The instance ID starts as -1 and is replaced through UpdateInstanceID once
                    // the importer has produced the real one.
                    report = _reportStorageManager.Create(databaseCollectionPaths.DataContainerPath,
                        databaseCollectionPaths.MappingContainerPath,
                        databaseCollectionPaths.ValidationContainerPath,
                        -1,
                        packageGUID);
                    // The inner using disposes the container first. Because the database is
                    // registered as externally owned, only this outer block closes it.
                    using (var database = _databaseManager.GetDatabase(report.DataContainerPath, JournalMode.NONE, report.MappingContainerPath))
                    using (var container = _importerConfiguration.GetContainer(database))
                    {
                        var newReport = GetReport(container, inputFileName);

                        var ddsStructure = container.Resolve<IDDSMappingUtility>().GetMapping(newReport);
                        // The child scope adds the report's mapping both as a
                        // structure-to-repository dictionary and as a structure list, and only
                        // services resolved from importContainer can see them.
                        using (var importContainer = container.BeginLifetimeScope(cb =>
                        {
                            cb.RegisterInstance(ddsStructure.ToDictionary(x => x.Key, x => x.Value)).As<IDictionary<IDDSStructure, IDDSRepository>>();
                            cb.RegisterInstance(ddsStructure.Keys).As<IEnumerable<IDDSStructure>>();
                        }))
                        {
                            // NamedParameter matches constructor parameters by name, so the
                            // importer's constructor must keep parameters named report and
                            // ddsRepositories.
                            var importedReport = importContainer.Resolve<IImporter>(new NamedParameter("report", newReport),
                                new NamedParameter("ddsRepositories", ddsStructure.Values))
                                    .Import(inputFileName);
                            // Keys tables by their DB external code parsed as an integer: a code
                            // of "42" gives key 42, which the loop below matches against each
                            // structure's TableCode.ID. Duplicate codes make ToDictionary throw,
                            // and a structure whose table ID is missing makes the lookup throw.
                            var tablesMap = importContainer.Resolve<ITableRepository>().GetAll().ToDictionary(x => Convert.ToInt32(x.ExternalCodes["DB"]), x => x);
                            var filingIndicatorRepository = container.Resolve<IFilingIndicatorRepository>();
                            foreach (var ddsKeyPair in ddsStructure)
                            {
                                // Every repository is committed, and only those that hold rows
                                // afterwards get a filing indicator for their table.
                                ddsKeyPair.Value.CommitChanges();
                                if (ddsKeyPair.Value.Rows.Any())
                                {
                                    filingIndicatorRepository.SetFilingIndicator(newReport, new FilingIndicator(tablesMap[ddsKeyPair.Key.TableCode.ID]));
                                }
                            }

                            _reportStorageManager.UpdateInstanceID(report.ID, packageGUID, importedReport.InstanceID);
                        }
                    }

                    return report.ID;
                }
                catch
                {
                    // report is still null when Create itself threw, so there is nothing to
                    // delete.
                    if (report != null)
                    {
                        _reportStorageManager.DeleteEntity(report.ID, packageGUID, true);
                    }

                    throw;
                }
                finally
                {
                    // Runs after both success and failure, so the input file does not outlive the
                    // call.
                    if (!string.IsNullOrEmpty(inputFileName))
                    {
                        (new DeletingHelper()).DeleteFile(new FileInfo(inputFileName), 5);
                    }
                }
            });
        }

        /// <summary>
        /// Reads the report's properties from the file and creates the report record. Period falls
        /// back to the current local time and currency to EUR when they are not read, while module
        /// and identifier values are used as returned.
        /// </summary>
        private IReport GetReport(IContainer container, string inputFileName)
        {
            var reportPropertiesReader = container.Resolve<IReportPropertiesReaderProvider>()
                .GetReportPropertiesReader(container.Resolve<IModuleRepository>(), inputFileName);
            var moduleResult = reportPropertiesReader.GetModule();
            var module = moduleResult.Value;

            var periodResult = reportPropertiesReader.GetPeriod();
            var period = periodResult.IsSuccess ? periodResult.Value : DateTime.Now;

            var currencyResult = reportPropertiesReader.GetCurrency();
            var currency = currencyResult.IsSuccess ? currencyResult.Value : DEFAULT_CURRENCY;

            var identifierSchemaResult = reportPropertiesReader.GetIdentifierSchema();
            var identifierResult = reportPropertiesReader.GetIdentifier();
            var identifier = identifierResult.Value;
            var identifierSchema = identifierSchemaResult.Value;


            var newReportStorage = container.Resolve<IReportProvider>().GetReport(-1, module, inputFileName, identifierSchema, identifier, period, currency);
            return container.Resolve<IReportRepository>().CreateNewReport(newReportStorage);
        }
    }
}
