/*
 * Produces a stream for a visual Excel export of a report, given its database and an output file
 * path.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ReportRepository;
using System.IO;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IVisualExcelExportService
    {
        Task<Stream> ExportValidationResultToExcel(IDatabase database, IReport report, string outputFile);
    }
}
