/*
 * Builds a new Autofac container on each call and registers the given database as an externally
 * owned instance, so disposing the container leaves the database open. Extension methods then add
 * the extractor, model, structure, repository, mapping and exporter registrations.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.ImportExport.DatapointList.Export.Autofac;

namespace VELMELIN.Particles.WebAPI.Services.DPLExcelExportService
{
    public class DplExcelExporterConfiguration : IImporterConfiguration
	{
		public IContainer GetContainer(IDatabase database)
		{
			var builder = new ContainerBuilder();
			builder.RegisterInstance(database)
				.As<IDatabase>()
				.ExternallyOwned();

			builder.AddDpmDbExtractorIntegration();
			builder.AddDTOObjectModelIntegration();
			builder.AddDDSStructureBuilderIntegration();
			builder.AddDatabaseDDSRepositoryIntegration();
			builder.AddDDSMappingUtilityIntegration();
			builder.AddDatapointListExporterIntegration();

			return builder.Build();
		}
	}
}
