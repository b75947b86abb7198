/*
 * Declares the entry point that writes one report's data, taken from DDS repositories together
 * with its filing indicators, to an output stream.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export
{
    public interface IXbrlExporter
    {
        void Export(IEnumerable<IDdsRepository> repositories, IEnumerable<IFilingIndicator> filingIndicators, IReport report, Stream outputStream);
    }
}
