/*
 * Builds a fresh Autofac container for one import around the supplied database. The database
 * instance is registered first, then the DPM extractor, DTO model, DDS structure, DDS repository,
 * mapping utility and SQLite report repository integrations, and finally the Importer. The import
 * service resolves IModuleRepository, IReportRepository, IDDSMappingUtility and IImporter from the
 * container this returns.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.VisualExcel.Import;
using VELMELIN.Particles.WebAPI.Services.Models;


namespace VELMELIN.Particles.WebAPI.Services.VisualExcelImportService
{
    public class VisualExcelImporterConfiguration : IImporterConfiguration
    {
        public IContainer GetContainer(IDatabase database)
        {
            var builder = new ContainerBuilder();

            // ExternallyOwned keeps container disposal from disposing the database, whose lifetime
            // the caller manages.
            builder.RegisterInstance(database)
                .As<IDatabase>()
                .ExternallyOwned();

            builder.AddDpmDbExtractorIntegration();

            builder.AddDTOObjectModelIntegration();

            builder.AddDDSStructureBuilderIntegration();

            builder.AddDatabaseDDSRepositoryIntegration();

            builder.AddDDSMappingUtilityIntegration();

            builder.AddSQLiteReportRepositoryIntegration();

            // Resolved with named report and ddsStructures parameters supplied by the caller at
            // resolution time.
            builder.RegisterType<Importer>()
                .As<IImporter>();

            return builder.Build();
        }
    }
}
