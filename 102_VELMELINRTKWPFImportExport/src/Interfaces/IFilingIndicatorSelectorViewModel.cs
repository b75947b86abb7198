/*
 * Offers a report's filing indicators, the ones the user selected, clearing of the search, and
 * persisting the selection.
 */
using System.Collections.Generic;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface IFilingIndicatorSelectorViewModel
{
    IEnumerable<IFilingIndicator> FilingIndicators { get; }
    IEnumerable<IFilingIndicator> SelectedIndicators { get; }
    IReport Report { get; set; }
    void ClearSearch();
    void SaveFilingIndicators();
}
