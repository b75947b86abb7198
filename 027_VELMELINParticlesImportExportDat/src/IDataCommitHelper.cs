/*
 * Declares a contract that commits a set of table repositories together with filing indicators.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import
{
    public interface IDataCommitHelper
    {
        void Commit(IEnumerable<IDdsRepository> ddsRepositories, IEnumerable<IFilingIndicator> filingIndicators);
    }
}
