/*
 * Builds an Excel export of a report on a thread-pool task and returns the written file as a
 * read-only stream. If the output file already exists, it is reopened without exporting again.
 * Otherwise a container built for this call supplies the report's mapping and the exporter.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ReportRepository;
using System.IO;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services.VisualExcelExportService
{
  public sealed class VisualExcelExportService : IVisualExcelExportService
  {
    private readonly IImporterConfiguration _importerConfiguration;

    public VisualExcelExportService(IImporterConfiguration importerConfiguration)
    {
      _importerConfiguration = importerConfiguration;
    }

    public Task<Stream> ExportValidationResultToExcel(IDatabase database, IReport report, string outputFile)
    {
      return Task.Run<Stream>(() =>
      {
        if (File.Exists(outputFile))
        {
          return new FileStream(outputFile, FileMode.Open, FileAccess.Read);
        }

        // The container is disposed once the export ends, but the database stays open because it
        // is registered as externally owned.
        using (var container = _importerConfiguration.GetContainer(database))
        {
          var mappingUtility = container.Resolve<IDDSMappingUtility>();
          var ddsMapping = mappingUtility.GetMapping(report);

          var exporter = container.Resolve<IExporter>();
          exporter.Export(report, ddsMapping, outputFile);

          // The caller owns the returned stream and must dispose it.
          return new FileStream(outputFile, FileMode.Open, FileAccess.Read);
        }
      });
    }
  }
}
