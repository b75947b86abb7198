/*
 * Builds a new Autofac container wired to one database. It adds the database, DPM extractor, DTO
 * model, SQLite report repository and DDS mapping, structure and repository integrations. It also
 * registers the XBRL report utility, the SQLite filing indicator repository and the XBRL importer
 * with its default currency. The caller owns the returned container, and XbrlImportService
 * disposes one for each input file.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Repositories;
using VELMELIN.RTK.ImportExport.XBRL.AutofacIntegration;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility;

namespace VELMELIN.Particles.WebAPI.Services.XbrlImportService.XBRLImport
{
    public sealed class ImporterAutofacConfiguration : IImporterConfiguration
    {
        public IContainer GetContainer(IDatabase database, string defaultCurrency)
        {
            var builder = new ContainerBuilder();

            builder.AddDatabaseIntegration(database)
                   .AddDpmDbExtractorIntegration()
                   .AddDTOObjectModelIntegration()
                   .AddSQLiteReportRepositoryIntegration()
                   .AddDDSMappingUtilityIntegration()
                   .AddDDSStructureBuilderIntegration()
                   .AddDatabaseDDSRepositoryIntegration();

            // Registered as its own type so ImportHelper can resolve it with the file path
            // supplied as a named parameter.
            builder.RegisterType<XBRLReportUtility>().AsSelf();

            builder.RegisterType<SQLiteFilingIndicatorRepository>().As<IFilingIndicatorRepository>();

            // The database and default currency go to the importer integration; ImportHelper also
            // supplies the currency of each file when it resolves IImporter.
            builder.AddXbrlImportAutofacIntegration(database, defaultCurrency);

            return builder.Build();
        }
    }
}
