/*
 * Wraps a filing indicator selector as an export wizard page. Report reads and writes through to
 * the inner selector, so the page and the selector always share one report. The page can always go
 * next or finish, and showing it clears the selector's search.
 */
using System.Collections.Generic;
using System.ComponentModel;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels
{
    class ExportChooseFilingIndicatorViewModel: IPageViewModel, IPageNotifications
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public IReport Report
        {
            get => FilingIndicatorViewModel.Report;
            set => FilingIndicatorViewModel.Report = value;
        }

        public IFilingIndicatorSelectorViewModel FilingIndicatorViewModel { get; private set; }
        public IEnumerable<IFilingIndicator> SelectedIndicators => FilingIndicatorViewModel.SelectedIndicators;
        public bool CanGoNext => true;
        public bool CanFinish => true;
        public string WindowTitle => Report.Name;

        /// <summary>
        /// Builds the inner selector from the given report. Report, SelectedIndicators and
        /// WindowTitle all delegate to it from then on.
        /// </summary>
        public ExportChooseFilingIndicatorViewModel(IReport report, IFilingIndicatorRepository filingIndicatorRepository)
        {
            FilingIndicatorViewModel = new FilingIndicatorSelectorViewModel(report, filingIndicatorRepository);
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void PageWillAppear()
        {
            FilingIndicatorViewModel.ClearSearch();
        }

        public void PageDidAppear()
        {
        }
    }
}
