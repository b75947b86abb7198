/*
 * Copies data from a DDS source database into an analysis database in a fixed order. First the
 * date, entity identifier, module and table dimensions are copied, and their mappings are gathered
 * into a DimensionMappingHelper. Next the report row for the base instance is extracted and
 * inserted. Finally the closed-table and open-table facts are loaded for each inserted report. The
 * dimension step has to run first, because report extraction looks up entity identifiers and
 * modules in those mappings.
 */
using System.Collections.Generic;
using System.Diagnostics;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ETLHelpers;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.FactETLs;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ReportETLs;
using VELMELIN.Particles.WebAPI.Services.BFTService.Helpers;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver;
using VELMELIN.RTK.ReportRepository;
using log4net;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs
{
    internal class BftETL
    {
        private readonly ILog _logger;

        public BftETL()
        {
            _logger = LogManager.GetLogger(this.GetType());
        }
        
        /// <summary>
        /// The base report's InstanceID picks which source instance is extracted, and its Currency
        /// is passed to both fact loaders.
        /// </summary>
        public void ExecuteETL(IDatabase sourceDatabase, IDatabase targetDatabase, IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsMapping, IDecimalResolver decimalResolver, IReport baseReport, IMemberMappingProvider memberMappingProvider)
        {
            _logger.Info("Executing DDS to Analysis Database ETL.");
            var stopWatch = Stopwatch.StartNew();
            
            var dimensionMappingHelper = this.PerformInitialDimensionETLs(sourceDatabase, targetDatabase);
            
            var reports = new ReportExtractor().ExtractReports(sourceDatabase, dimensionMappingHelper, baseReport.InstanceID);
            var reportMappings = new ReportLoader().LoadReports(reports, targetDatabase);
            
            // Extraction and loading are both lazy iterators, so this loop drives the whole
            // pipeline: each report row is read, inserted and has its facts loaded before the next
            // source row is read, and the source reader stays open the whole time.
            foreach (var report in reportMappings)
            { 
                // Closed-table facts are loaded before open-table facts for each report. New
                // loader instances are created per report, so no state carries over between
                // reports.
                new ClosedTableFactETLs(decimalResolver, memberMappingProvider).LoadFacts(report.Value, report.Key, dimensionMappingHelper, ddsMapping, sourceDatabase, targetDatabase, baseReport.Currency);
                new OpenTableFactETLs(decimalResolver, memberMappingProvider).LoadFacts(report.Value, report.Key, dimensionMappingHelper, ddsMapping, sourceDatabase, targetDatabase, baseReport.Currency);
            }
            
            stopWatch.Stop();
            _logger.Info($"DDS to Analysis Database ETL executed in {stopWatch.Elapsed}.");

        }

        /// <summary>
        /// Each dimension ETL reads from the source and writes to the target, and the returned
        /// mappings are bundled for the later report and fact steps.
        /// </summary>
        private DimensionMappingHelper PerformInitialDimensionETLs(IDatabase sourceDatabase, IDatabase targetDatabase)
        {
            var dateIDMapping = new DimensionETLs.DateETL().Execute(sourceDatabase, targetDatabase);
            var entityIdentifierIDMapping = new DimensionETLs.EntityIdentiferETL().Execute(sourceDatabase, targetDatabase);
            var moduleIDMapping = new DimensionETLs.ModuleETL().Execute(sourceDatabase, targetDatabase);
            var tableIDMapping = new DimensionETLs.TableETL().Execute(sourceDatabase, targetDatabase);

            return new DimensionMappingHelper(dateIDMapping, entityIdentifierIDMapping, moduleIDMapping, tableIDMapping);
        }
    }
}
