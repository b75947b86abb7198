using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VELMELIN.RTK.WPF.Utilities;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels
{
    public class FilingIndicatorSelectorViewModel : INotifyPropertyChanged, IFilingIndicatorSelectorViewModel
    {
        public ICommand CheckedCommand { get; set; }

        // gets or sets the all reported field value
        private bool? _allReported;
        public bool? AllReported
        {
            set
            {
                // Applies to the visible rows first, so the getter below reflects the new state.
                // The getter always recomputes from the rows and ignores the stored field.
                CheckFilingIndicator(value);
                _allReported = value;
            }
            get
            {
                return ReportedState();
            }
        }

        // gets or sets associated IReport
        private IReport _report;
        public IReport Report 
        { 
            get 
            { 
                return _report; 
            }
            set
            {
                _report = value;
                // Replaces the grid rows with fresh objects, so any ticks or visibility set before
                // are lost.
                PopulateFilingIndicators();
            }
        }

        // returns a collection of IFilingIndicator
        public IEnumerable<IFilingIndicator> SelectedIndicators
        {
            get
            {
                return GetSelectedIndicators();
            }
        }

        // gets or sets list of Filing Indicators, which is used to populate the Filing Indicator grid
        private IEnumerable<IFilingIndicator> _filingIndicators;
        public IEnumerable<IFilingIndicator> FilingIndicators 
        { 
            get
            {
                return _filingIndicators;
            }
            set
            {
                _filingIndicators = value;
                OnPropertyChanged("FilingIndicators");
            }
        }

        // gets or sets the Filing Indicator Repository instance
        IFilingIndicatorRepository _filingRepository;

        // clears the search field
        public void ClearSearch()
        {
            // Goes through the setter. Contains("") is true, so every row becomes visible again
            // and the header is refreshed.
            SearchString = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private string _searchString;
        public string SearchString 
        { 
            get
            {
                return _searchString;
            }
            set
            {
                _searchString = value;
                OnPropertyChanged("SearchString");
                // Value must not be null, and FilingIndicators must already be populated with
                // FilingIndicator objects, or this throws.
                FilterIndicators(value.Trim(), FilingIndicators.Cast<FilingIndicator>());
                // The visible set has changed, so the header's yes/no/partial state must be
                // recomputed.
                UpdateAllReportedField(null);
            }
        }

        // constructor
        public FilingIndicatorSelectorViewModel(IReport report, IFilingIndicatorRepository filingRepository)
        {
            // Stored first so a null report still leaves the repository call working later. With a
            // null report, FilingIndicators stays null until Report is set.
            _report = report;
            _filingRepository = filingRepository;
            CheckedCommand = new CommandHandler(UpdateAllReportedField, parameter => true);
            // if a report was passed in, set it here
            if (report != null)
                Report = report;
        }

        // updates the AllReported field that is used for yes/no/partial checkbox in filing indicator selector header
        private void UpdateAllReportedField(object parameter)
        {
            OnPropertyChanged("AllReported");
        }

        // updates the visibility property of this filing indicator as a result of a search box filter change
        private void FilterIndicators(string searchString, IEnumerable<FilingIndicator> items)
        {
            foreach (FilingIndicator indicator in items)
            {
                // Only the search text is lower-cased, so a row matches only when that lower-case
                // text appears in FilterString as stored. Hidden keeps the row's layout space,
                // unlike Collapsed.
                indicator.IsVisible = indicator.FilterString.Contains(searchString.ToLower()) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        // saves the filing indicators (utilizing the IFilingIndicatorRepository)
        public void SaveFilingIndicators()
        {
            // Writes every matching indicator with its current IsReported, not only the ticked
            // ones.
            foreach (IFilingIndicator filingIndicator in SelectedIndicators)
            {
                _filingRepository.SetFilingIndicator(_report, filingIndicator);
            }
    }

        // returns the report's filing indicators carrying the IsFiled and IsReported values set in the grid
        private IEnumerable<IFilingIndicator> GetSelectedIndicators()
        {
            // Deferred query, so the repository is called and new objects are built on each pass
            // of the Where below. With 3 grid rows, that is 3 calls per enumeration.
            IEnumerable<FilingIndicator> allIndicators = _filingRepository.GetFilingIndicatorsForReport(_report).
                Select(filing => new FilingIndicator(filing));
            foreach (IFilingIndicator existingFilingIndicator in FilingIndicators)
            {
                // If the repository holds several entries with the same XBRLFilingIndicator, each
                // one is yielded with the same values.
                IEnumerable<FilingIndicator> selectedFilingIndicators = allIndicators.Where(x => x.XBRLFilingIndicator == existingFilingIndicator.XBRLFilingIndicator);

                foreach (FilingIndicator selectedIndicator in selectedFilingIndicators)
                {
                    selectedIndicator.IsFiled = existingFilingIndicator.IsFiled;
                    selectedIndicator.IsReported = existingFilingIndicator.IsReported;
                    yield return selectedIndicator;
                }
            }
        }

        // populates the Filing Indicator grid by retrieving filing indicators based on Report using the IFilingIndicatorRepository
        private void PopulateFilingIndicators()
        {
            // Distinct removes only items that FilingIndicator's equality treats as equal. The
            // final ToList keeps stable objects, so edits to IsReported and IsVisible persist.
            FilingIndicators = _filingRepository.GetFilingIndicatorsForReport(_report).ToList().
                Select(filing => new FilingIndicator(filing)).
                Distinct().
                ToList();
        }

        // applies the yes/no/partial checkbox all filing indicators
        private void CheckFilingIndicator(bool? checkedState)
        {
            bool? newCheckedState;

            // null checkboxes are clicked on to become unchecked...
            if (!checkedState.HasValue)
                newCheckedState = false;
            else
                newCheckedState = checkedState.Value;

            // Only visible rows change, so an active search limits which indicators the header
            // checkbox sets.
            foreach (FilingIndicator filingIndicator in FilingIndicators.Cast<FilingIndicator>().
                Where(indicator => indicator.IsVisible == Visibility.Visible))
            {
                filingIndicator.IsReported = newCheckedState.Value;
            }
            // need to force the FilingIndicators list to update since it doesn't natively support PropertyChangedEventHandler
            OnPropertyChanged("FilingIndicators");
        }

        // returns the ReportedState, which is the bool? value returned for yes/no/partial checkbox state - which basically
        // returns true if all filing indicators are checked 
        private bool? ReportedState()
        {
            int yesCount = 0, noCount = 0;
            foreach (FilingIndicator indicator in FilingIndicators.Cast<FilingIndicator>().Where(indicator => indicator.IsVisible == Visibility.Visible))
            {
                if (indicator.IsReported)
                    yesCount++;
                else
                    noCount++;
            }

            // With no visible rows, both counts are 0 and the result is true. For example, 3
            // visible rows with 2 ticked gives null (partial).
            if (yesCount == FilingIndicators.Cast<FilingIndicator>().Where(indicator => indicator.IsVisible == Visibility.Visible).Count())
                return true;
            if (noCount == FilingIndicators.Cast<FilingIndicator>().Where(indicator => indicator.IsVisible == Visibility.Visible).Count())
                return false;
            return null;
        }

        // typically used to raise the PropertyChangedEventHandler when something of interest changes
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
