/*
 * Writes a report's validation result to an export file and returns a read-only stream over that
 * file, doing the work on a thread-pool task. A fresh container is built from the injected
 * configuration for each export, then disposed. The mapping utility from that container turns the
 * report into structures paired with repositories, and the exporter writes them to outputFile. The
 * caller owns the returned stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ImportExport.Export;

namespace VELMELIN.Particles.WebAPI.Services.DPLExcelExportService
{
    public sealed class DplExcelExportService : IDplExcelExportService
    {
        private readonly IImporterConfiguration _importerConfiguration;

        public DplExcelExportService(
            IImporterConfiguration importerConfiguration)
        {
            _importerConfiguration = importerConfiguration;
        }

        public Task<Stream> ExportValidationResultToExcel(
            IDatabase database, IReport report, string outputFile)
        {
            return Task.Run<Stream>(() =>
            {
                // If outputFile already exists, it is opened and returned without exporting, so a
                // different report is never written to that path.
                if (File.Exists(outputFile))
                {
                    return new FileStream(outputFile, FileMode.Open, FileAccess.Read);
                }

                using (var container = _importerConfiguration.GetContainer(database))
                {
                    var mappingUtility = container.Resolve<IDDSMappingUtility>();
                    var mapping = mappingUtility.GetMapping(report);

                    var exporter = container.Resolve<IExporter>();

                    // The cast needs the mapping object to implement this dictionary interface; if
                    // it does not, an InvalidCastException faults the returned task.
                    exporter.Export(report, (IReadOnlyDictionary<IDDSStructure, IDDSRepository>)mapping, outputFile);
                    return new FileStream(outputFile, FileMode.Open, FileAccess.Read);
                }
            });
        }
    }
}
