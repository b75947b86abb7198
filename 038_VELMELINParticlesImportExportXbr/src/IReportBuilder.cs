/*
 * Contract for writing a whole report, given its DDS structure-to-repository mapping, as a package
 * into the output stream.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface IReportBuilder
{
    void Export(
        IReport report,
        IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsReportMapping,
        Stream outputStream
    );
}
