/*
 * Declares a repository that lists the filing indicators of one report and sets one indicator,
 * returning an indicator.
 */
using VELMELIN.Particles.ReportRepository;
using System.Collections.Generic;

namespace VELMELIN.Particles.FilingIndicatorRepository
{
    public interface IFilingIndicatorRepository
    {
        IEnumerable<IFilingIndicator> GetFilingIndicatorsForReport(IReport report);

        IFilingIndicator SetFilingIndicator(IFilingIndicator filingIndicator);
    }
}
