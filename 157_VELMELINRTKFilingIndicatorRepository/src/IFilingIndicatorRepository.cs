using System.Collections.Generic;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.FilingIndicatorRepository
{
    /// <summary>
    /// Reads and sets the filing indicators of a report.
    /// </summary>
    public interface IFilingIndicatorRepository
    {
        IEnumerable<IFilingIndicator> GetFilingIndicatorsForReport(IReport report);

        IFilingIndicator SetFilingIndicator(IReport report, IFilingIndicator filingIndicator);
    }
}
