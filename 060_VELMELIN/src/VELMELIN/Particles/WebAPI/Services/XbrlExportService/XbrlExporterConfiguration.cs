/*
 * Builds a fresh Autofac container for each call, scoped to one database and one report. The
 * caller's database is registered first. The integration extensions then add their components,
 * with the export integration receiving the report and its currency. Filing indicators are
 * supplied by a SQLite-backed repository and exposed as an enumerable that is queried for this
 * report.
 */
using System.Collections.Generic;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Repository.Implementation.Database.AutofacIntegration;
using VELMELIN.RTK.DDS.Structure.Builder.AutofacIntegration;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.AutofacIntegration;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Repositories;
using VELMELIN.RTK.DDS.MappingUtility.AutofacIntegration;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.XBRL.AutofacIntegration;
using VELMELIN.RTK.ReportRepository;
using Autofac;
using IDatabase = VELMELIN.DAL.Connector.IDatabase;

namespace VELMELIN.Particles.WebAPI.Services.XbrlExportService
{
    public class XbrlExporterConfiguration : IExporterConfiguration
    {
        private readonly string DEFAULT_CURRENCY = "EUR";

        public XbrlExporterConfiguration(){}

        public IContainer GetContainer(IDatabase database, IReport report)
        {
            var containerBuilder = new ContainerBuilder();

            // ExternallyOwned keeps the container's disposal from disposing the database, which
            // belongs to the caller.
            containerBuilder.RegisterInstance(database).As<IDatabase>().ExternallyOwned();

            
            containerBuilder.AddDpmDbExtractorIntegration();
            containerBuilder.AddDTOObjectModelIntegration();
            containerBuilder.AddDDSStructureBuilderIntegration();
            containerBuilder.AddDatabaseDDSRepositoryIntegration();
            containerBuilder.AddDDSMappingUtilityIntegration();
            // The report's own Currency value is what is passed to the export integration here.
            containerBuilder.AddXbrlExportAutofacIntegration(report, report.Currency);
            
            containerBuilder.RegisterType<SQLiteFilingIndicatorRepository>().As<IFilingIndicatorRepository>();
            // This lambda captures the report, so each resolution of IEnumerable<IFilingIndicator>
            // runs the repository query for that report.
            containerBuilder.Register(x => x.Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(report))
                .As<IEnumerable<IFilingIndicator>>();
            
            // Each call returns a new container, which the caller must dispose.
            return containerBuilder.Build();
        }
    }
}
