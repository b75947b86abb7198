/*
 * Produces a readable stream of an exported report file on a background task. If a file already
 * exists at the output path, it is opened as is. Otherwise a per-call container resolves the
 * report's mapping and an exporter, the file is written, and then it is opened for reading.
 */
using System.IO;
using System.Threading.Tasks;
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.Particles.WebAPI.Services.XbrlExportService
{
    public sealed class XbrlExportService:IXbrlExportService
    {
        private readonly IExporterConfiguration _importerConfiguration;

        public XbrlExportService(IExporterConfiguration importerConfiguration)
        {
            _importerConfiguration = importerConfiguration;
        }

        public Task<Stream> Export(IDatabase database, IReport report, string outputFile)
        {
            return Task.Run<Stream>(() =>
            {
                // An existing file short-circuits the export entirely, so deleting the file is
                // what forces a new export.
                if (File.Exists(outputFile))
                {
                    return new FileStream(outputFile, FileMode.Open, FileAccess.Read);
                }
                // Disposing the container here happens after the file is written; the returned
                // FileStream outlives it and must be disposed by the caller.
                using (var container = _importerConfiguration.GetContainer(database,report))
                {
                    // The mapping is computed before the exporter runs because Export takes it as
                    // an argument.
                    var mapping = container.Resolve<IDDSMappingUtility>().GetMapping(report);

                    var exporter = container.Resolve<IExporter>();
                    exporter.Export(report, mapping, outputFile);
                    return new FileStream(outputFile, FileMode.Open, FileAccess.Read);
                }
            });
        }
    }
}
