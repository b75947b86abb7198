/*
 * Turns a report into a BFT report model by staging the report's data in a temporary database. The
 * caller supplies the source database, which is read for the context-column mapping and also
 * registered into a dependency container built for each call. GetBFTReport resolves mapping and
 * repository services from that container, runs the ETL into the staging database, and then
 * converts the staged entities into the model. The staging database and the container are both
 * disposed when the call returns.
 */
using System.Collections.Generic;
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.BFTModels;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ETLHelpers;
using VELMELIN.Particles.WebAPI.Services.BFTService.Helpers;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.XBRL.Etl.Resolver;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;

namespace VELMELIN.Particles.WebAPI.Services.BFTService
{
    internal class BFTReportExtractor
    {
        private readonly IDatabase _database;

        public BFTReportExtractor(IDatabase database)
        {
            this._database = database;
        }

        public IBFTReport GetBFTReport(IReport report)
        {
            // Create the BFT database (SQLite).
            var contextColumnsMapping = new ContextColumnMappingHelper().GetContextColumnsMapping(_database);
            // The context-column mapping is passed both to database creation here and to the model
            // conversion at the end, so one mapping serves both steps.
            using (var bftDatabase = new BFTDatabaseHelper().CreateDatabase(contextColumnsMapping))
            {
                // A fresh container is built on each call and disposed with it, so resolved
                // services do not outlive a single extraction.
                using (var container = PrepareContainer())
                {
                    var ddsMapping = container.Resolve<IDDSMappingUtility>().GetMapping(report);

                    var ordinateRepository = container.Resolve<IOrdinateRepository>();
                    var tableRepository = container.Resolve<ITableRepository>();
                    var axisRepository = container.Resolve<IAxisRepository>();

                    // This mapping comes only from the report's module and is not used until the
                    // final conversion.
                    var closedOrdinateFlatMapping = new OrdinateHelper().GetTablesClosedOrdinateFlatMapping(
                        report.Module,
                        tableRepository, axisRepository, ordinateRepository);

                    // The decimal resolver is built from the keys of the DDS mapping resolved
                    // above.
                    var solvencyDecimalResolver = new SolvencyDecimalResolver(ddsMapping.Keys);

                    var memberMappingProvider = container.Resolve<IMemberMappingProvider>();

                    // Extract information from the report and store it in the BFT database.
                    var bftEtl = new BftETL();
                    // The ETL must finish before conversion, because conversion reads from
                    // bftDatabase, and the return runs inside both using blocks, before disposal.
                    bftEtl.ExecuteETL(_database, bftDatabase, ddsMapping, solvencyDecimalResolver, report, memberMappingProvider);

                    // Convert the entities stored in the BFT to a BFT report representation.
                    return new ConvertToModelHelper().BuildBFTReportModel(bftDatabase, closedOrdinateFlatMapping, contextColumnsMapping, report);
                }
            }
        }

        private IContainer PrepareContainer()
        {
            ContainerBuilder builder = new ContainerBuilder();

            builder
                .AddDatabaseIntegration(_database)
                .AddDpmDbExtractorIntegration()
                .AddDTOObjectModelIntegration()
                .AddDDSStructureBuilderIntegration()
                .AddDatabaseDDSRepositoryIntegration()
                .AddDDSMappingUtilityIntegration()
                .AddSQLiteReportRepositoryIntegration();
            // Registering this as a single instance gives every resolve within one container the
            // same provider.
            builder.RegisterType<MemberMappingProvider>().As<IMemberMappingProvider>().SingleInstance();

            return builder.Build();
        }
    }
}
