/*
 * Builds a new Autofac container for each database it is given. The container holds that database,
 * the extractor, object model, structure, repository and mapping integrations, and the Visual
 * Excel exporter as the export service.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.VisualExcel.Export;

namespace VELMELIN.Particles.WebAPI.Services.VisualExcelExportService
{
  public class VisualExcelExporterConfiguration : IImporterConfiguration
  {
    public IContainer GetContainer(IDatabase database)
    {
      var builder = new ContainerBuilder();

      // Marked externally owned, so disposing the container leaves the caller's database open.
      builder.RegisterInstance(database)
        .As<IDatabase>()
        .ExternallyOwned();

      builder.AddDpmDbExtractorIntegration();
      builder.AddDTOObjectModelIntegration();
      builder.AddDDSStructureBuilderIntegration();
      builder.AddDatabaseDDSRepositoryIntegration();
      builder.AddDDSMappingUtilityIntegration();

      builder.RegisterType<VisualExcelExporter>()
        .As<IExporter>();

      return builder.Build();
    }
  }
}
