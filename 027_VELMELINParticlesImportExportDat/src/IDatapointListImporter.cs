/*
 * Declares the entry point that imports a datapoint list from a stream into the given
 * repositories, alongside filing indicators.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import
{
    public interface IDatapointListImporter
    {
        void Import(Stream stream, IEnumerable<IDdsRepository> repositories, IEnumerable<IFilingIndicator> filingIndicators);
    }
}
