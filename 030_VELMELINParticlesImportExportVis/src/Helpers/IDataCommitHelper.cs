using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;

/// <summary>
///     Provides common data committing actions.
/// </summary>
public interface IDataCommitHelper
{
    /// <summary>
    ///     Performs various data committing actions.
    /// </summary>
    /// <param name="ddsRepositories">DDS repositories built using DDS structures metadata.</param>
    /// <param name="filingIndicators">Filing indicators build using FI structures metadata.</param>
    void Commit(IEnumerable<IDdsRepository> ddsRepositories, IEnumerable<IFilingIndicator> filingIndicators);
}
