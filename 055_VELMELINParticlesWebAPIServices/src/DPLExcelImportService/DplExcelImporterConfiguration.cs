/*
 * Builds the Autofac container used for one import. The caller's open database is registered as
 * the IDatabase, and library integrations are added for extraction, the DTO model, DDS structures,
 * mapping, datapoint list import and SQLite reports. The service's own report and reader providers
 * and a byte array comparer supply the remaining services.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Repositories;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Autofac;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Readers.Helpers;
using System.Collections.Generic;

namespace VELMELIN.Particles.WebAPI.Services.DPLExcelImportService
{
    public class DplExcelImporterConfiguration: IImporterConfiguration
    {
        public IContainer GetContainer(IDatabase database)
        {
            var builder = new ContainerBuilder();
            // ExternallyOwned stops Autofac from disposing the database when the container is
            // disposed, so the caller that passed it in stays responsible for closing it.
            builder.RegisterInstance(database).As<IDatabase>().ExternallyOwned();
            builder.AddDpmDbExtractorIntegration();
            builder.AddDTOObjectModelIntegration();
            builder.AddDDSStructureBuilderIntegration();
            builder.AddDatabaseDDSRepositoryIntegration();
            builder.AddDDSMappingUtilityIntegration();
            builder.AddDatapointListImporterIntegration();
            builder.AddSQLiteReportRepositoryIntegration();
            builder.RegisterType<SQLiteFilingIndicatorRepository>().As<IFilingIndicatorRepository>();
            builder.RegisterType<DplImportService.ReportProvider>().As<DplImportService.IReportProvider>();
            builder.RegisterType<DplImportService.ReportPropertiesReaderProvider>().As<DplImportService.IReportPropertiesReaderProvider>();
            builder.RegisterType<ByteArrayEqualityComparer>().As<IEqualityComparer<byte[]>>();
            return builder.Build();
        }
    }
}
