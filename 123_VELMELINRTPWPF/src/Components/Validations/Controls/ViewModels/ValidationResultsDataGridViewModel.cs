/*
 * A WPF view model for a grid of failed validation results. It reads either one page or a
 * search-filtered set from the repository assigned to ValidationResultsRepository. It wraps each
 * raw result in a display ValidationResult built with a shared regex and parser, and it exposes
 * detail fields for the selected row. Assigning a repository resets the page to zero, clears the
 * search text and raises notifications and command re-evaluation on the UI dispatcher. Paging
 * works only while results exist and no filter is active: pressing Enter turns filtering on, and
 * emptying the search text turns it off. Export and row double-click publish event-bus events
 * instead of acting directly.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using VELMELIN.RTK.Validation.RuleParser;
using VELMELIN.RTK.Validation.RuleParser.Irony;
using GalaSoft.MvvmLight.Command;
using VELMELIN.RTK.WPF.Utilities;
using CommonServiceLocator;
using VELMELIN.RTK.ViewStructure.Builder;
using VELMELIN.RTK.ReportRepository;
using Xceed.Wpf.AvalonDock;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.Particles.Validation.Engine.Models;
using VELMELIN.RTP.WPF.Components.Validations.Controls.Models;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.Particles.Licensing.ContainerUtility;
using VELMELIN.Particles.Validation.Engine.Repositories;
using ValidationResult = VELMELIN.RTP.WPF.Components.Validations.Controls.Models.ValidationResult;

namespace VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;

public class ValidationResultsDataGridViewModel : SearchTextCleaner, INotifyPropertyChanged
{
    /// <summary>
    /// The Enter command's CanExecute requires at least this many characters, so "ab" leaves it
    /// disabled and "abc" enables it.
    /// </summary>
    private const int FILTER_TEXT_MINIMAL_LENGTH = 3;
    private readonly ServiceLocatorHelper _serviceLocatorHelper;
    private IValidationResultsRepository _resultsRepository;

    /// <summary>
    /// This regex is shared and static so that display wrappers and the export event parse
    /// brace-delimited variable references the same way. It captures a tableCode with an optional
    /// "t:" prefix and an optional parenthesised addresses list.
    /// </summary>
    internal static readonly Regex _variableRegex = new("{(t:)?(?<tableCode>[^,]+),? ?\\(?((?<addresses>[A-z0-9;:.,-]+))*\\)?\\}", RegexOptions.Compiled);
    /// <summary>
    /// This matches digit runs around a decimal point, such as "12.5" in "x,12.5".
    /// FormulaDisplayString reformats each match. A leading minus sign is not part of the match.
    /// </summary>
    private readonly Regex _formulaDisplayRegex = new("[0-9]+\\.[0-9]+", RegexOptions.Compiled);
    /// <summary>
    /// One parser instance is passed to every ValidationResult wrapper and to the export event.
    /// </summary>
    private readonly IParser _parser = new IronyParser();
    private int _currentPageNumber;
    private bool _isFiltered;
    private ValidationResult _selectedRule;

    public ValidationResultsDataGridViewModel()
    {
        _serviceLocatorHelper = new ServiceLocatorHelper();
        // Paging is disabled while filtered because filtered results are always read as a single
        // page 0.
        NextPageCommand = new RelayCommand(NextClick, () => ValidationResultsPresent() && !IsFiltered);
        PreviousPageCommand = new RelayCommand(PreviousClick, () => ValidationResultsPresent() && !IsFiltered);
        TextBoxEnterCommand = new RelayCommand(TextBoxEnter, () => ValidationResultsPresent() && !string.IsNullOrEmpty(SearchString) && SearchString.Length >= FILTER_TEXT_MINIMAL_LENGTH);
        ValidationResultExportCommand = new RelayCommand(ExportValidationResults, () => ValidationResultsPresent() && _serviceLocatorHelper.LicenseHelper.CurrentPackageHasRight(Right.XLSXExport_WebService_API));
        // Assigning through the property rather than the field guarantees a non-null repository
        // for getters like Label and PagesCount. Because the setter calls
        // Application.Current.Dispatcher, an application must exist at construction.
        ValidationResultsRepository = EmptyValidationResultsRepository.Instance;
        
        ClearSearchBarCommand = new CommandHandler(ClearSearchBar, IsAnyCharInSearchBar);
    }

    /// <summary>
    /// Underscores are doubled so WPF shows them literally instead of treating a single underscore
    /// as an access-key marker.
    /// </summary>
    public string Label => GetValidationLabelReport().Replace("_", "__");
    
    public event PropertyChangedEventHandler PropertyChanged;
    public DockingManager DockingManager { get; internal set; }

    public RelayCommand PreviousPageCommand { get; }
    public RelayCommand NextPageCommand { get; }

    public RelayCommand TextBoxEnterCommand { get; }

    public RelayCommand ValidationResultExportCommand { get; }

    public string ValidationExportTooltip
    {
        get
        {
            if (!_serviceLocatorHelper.LicenseHelper.CurrentPackageHasRight(Right.XLSXExport_WebService_API))
            {
                return _serviceLocatorHelper.MessageProvider.GetMessageStructure("FunctionalityNotEnabled_Upgrade").Message;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// This is true only when the export right is missing and there are results, so the upgrade
    /// hint appears only when export would otherwise apply.
    /// </summary>
    public bool ShowTooltip => (!_serviceLocatorHelper.LicenseHelper.CurrentPackageHasRight(Right.XLSXExport_WebService_API)) && ValidationResultsRepository.FailedResultsRepository.HasResults;

    public ICommand ClearSearchBarCommand { get; }

    /// <summary>
    /// Without the export right, copying from the grid is turned off entirely. With it, rows are
    /// copied without the header.
    /// </summary>
    public DataGridClipboardCopyMode ClipboardCopyMode =>
        _serviceLocatorHelper.LicenseHelper.CurrentPackageHasRight(Right.XLSXExport_WebService_API) 
            ? DataGridClipboardCopyMode.ExcludeHeader 
            : DataGridClipboardCopyMode.None;

    public IValidationResultsRepository ValidationResultsRepository
    {
        get => _resultsRepository;
        set
        {
            _resultsRepository = value;
            // This resets the page through the property, which also raises Results and
            // PageNumberPresenter for the new repository.
            CurrentPageNumber = 0;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ValidationResultsRepository)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Label)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ValidationExportTooltip)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ClipboardCopyMode)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowTooltip)));

            // Clearing the search text also sets IsFiltered to false through the SearchString
            // setter, so a new repository always opens unfiltered.
            SearchString = string.Empty;

            // Dispatcher.Invoke runs synchronously on the UI thread, so CanExecuteChanged reaches
            // the bound controls even when the repository is set from another thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                PreviousPageCommand.RaiseCanExecuteChanged();
                NextPageCommand.RaiseCanExecuteChanged();
                TextBoxEnterCommand.RaiseCanExecuteChanged();
                ValidationResultExportCommand.RaiseCanExecuteChanged();
            });
        }
    }

    /// <summary>
    /// The label uses the InstanceID of the first result on page 0. LINQ Single requires exactly
    /// one matching report among all reports and throws otherwise.
    /// </summary>
    private string GetValidationLabelReport()
    {
        IReport report = null;
        if (ValidationResultsRepository.FailedResultsRepository.HasResults)
        {
            var instanceID = ValidationResultsRepository.FailedResultsRepository.GetResults(0).ValidationResults.First()
                .InstanceID;
            report = _serviceLocatorHelper.GetInstance<IReportRepository>().GetAllReports().Single(x => x.InstanceID == instanceID);
        }

        if (report == null)
        {
            // This is reached only when the failed-results repository reports no results.
            return "No results has been found.";
        }

        return $"Results for report {report.InstanceID}: {report.Name}.";
    }

    public override string SearchString
    {
        get => _searchString;
        set
        {
            _searchString = value;

            // Emptying the text drops the filter and restores the paged view.
            if (string.IsNullOrEmpty(SearchString))
            {
                IsFiltered = false;
            }

            // Each edit can cross the three-character threshold, so the Enter command is
            // re-evaluated on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                TextBoxEnterCommand.RaiseCanExecuteChanged();
            });

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SearchString)));
        }
    }

    public int CurrentPageNumber
    {
        get => _currentPageNumber;
        set
        {
            _currentPageNumber = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentPageNumber)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PageNumberPresenter)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Results)));
        }
    }

    /// <summary>
    /// The total is taken from the page-0 request's PageCount. For example, a PageCount of 4 allows
    /// CurrentPageNumber 0 to 3.
    /// </summary>
    public int PagesCount => ValidationResultsRepository.FailedResultsRepository.GetResults(0).PageCount;

    public string PageNumberPresenter
    {
        get
        {
            if (IsFiltered)
            {
                return "Filtered Results";
            }

            // The zero-based page is shown one-based: page 2 of 5 displays as "3/5".
            return (CurrentPageNumber + 1) + "/" + PagesCount;
        }
    }

    /// <summary>
    /// Every read builds new wrapper objects. The unfiltered path reads the current page, and the
    /// filtered path runs FilterResults on the trimmed search text for page 0 only.
    /// </summary>
    public IEnumerable<ValidationResult> Results
    {
        get
        {
            if (!IsFiltered)
            {
                return ValidationResultsRepository.FailedResultsRepository.GetResults(CurrentPageNumber).ValidationResults.Select(x => new ValidationResult(x, _variableRegex, _parser));
            }

            return ValidationResultsRepository.FailedResultsRepository.FilterResults(SearchString.Trim(), 0).ValidationResults.Select(x => new ValidationResult(x, _variableRegex, _parser));
        }
    }

    private bool IsFiltered
    {
        get => _isFiltered;
        set
        {
            // The early return avoids redundant Results and command notifications when the flag
            // does not change.
            if (_isFiltered == value)
            {
                return;
            }
            _isFiltered = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Results)));
            Application.Current.Dispatcher.Invoke(() =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PageNumberPresenter)));
                PreviousPageCommand.RaiseCanExecuteChanged();
                NextPageCommand.RaiseCanExecuteChanged();
            });
        }
    }

    /// <summary>
    /// The detail properties below are computed from the selected rule, so each one is re-announced
    /// whenever the selection changes.
    /// </summary>
    public ValidationResult SelectedRule
    {
        get => _selectedRule;
        set
        {
            _selectedRule = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedRule)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Formula)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FormulaVisibility)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Expression)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ExpressionVisibility)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LeftSideValue)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RightSideValue)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Difference)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EquationVisibility)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ErrorMessage)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ErrorMessageVisibility)));
        }
    }

    /// <summary>
    /// Decimal literals inside the formula are re-rendered in display format. The result is null
    /// when nothing is selected, which hides the formula.
    /// </summary>
    public string Formula => SelectedRule == null ? null : FormulaDisplayString(SelectedRule.Formula);
    public Visibility FormulaVisibility => !string.IsNullOrEmpty(Formula) ? Visibility.Visible : Visibility.Hidden;

    public string Expression => SelectedRule?.Expression;

    public Visibility ExpressionVisibility => !string.IsNullOrEmpty(Expression) ? Visibility.Visible : Visibility.Hidden;

    public string LeftSideValue => SelectedRule?.LeftValue;
    public string RightSideValue => SelectedRule?.RightValue;
    public string Difference => SelectedRule == null ? null : DecimalDisplayString(SelectedRule.Difference);
    public string ErrorMessage => SelectedRule?.ErrorMessage;

    public Visibility ErrorMessageVisibility =>
        !string.IsNullOrEmpty(ErrorMessage) ? Visibility.Visible : Visibility.Hidden;
    
    /// <summary>
    /// Equation visibility depends only on the left-side value being present.
    /// </summary>
    public Visibility EquationVisibility => !string.IsNullOrEmpty(LeftSideValue) ? Visibility.Visible : Visibility.Hidden;

    /// <summary>
    /// Commas first get a trailing space, then each decimal match is formatted. For example,
    /// "a,1.50" becomes "a, " followed by the display form of 1.5.
    /// </summary>
    private string FormulaDisplayString(string formula)
    {
        formula = formula.Replace(",", ", ");

        var dataTypeValidator = new DataTypeValidator();

        return _formulaDisplayRegex.Replace(formula, m =>
            {
                double metricValue = double.Parse(m.Value, CultureInfo.InvariantCulture);
                // If parsing fails, the matched text is kept unchanged in the formula.
                if (!double.TryParse(m.Value, NumberStyles.Any, CultureInfo.InvariantCulture,
                        out metricValue))
                {
                    return m.Value;
                }

                return DecimalDisplayString(metricValue);

            }
        );
    }

    /// <summary>
    /// The display text comes from the out value of DataTypeValidator.ConvertToDisplay with the
    /// DECIMAL type, so that validator decides the formatting.
    /// </summary>
    private string DecimalDisplayString(double value)
    {
        var dataTypeValidator = new DataTypeValidator();

        dataTypeValidator.ConvertToDisplay(value, DataType.DECIMAL, out var strValue);

        return strValue;
    }

    /// <summary>
    /// Null passes through unchanged, so Difference is null when the rule has no difference value.
    /// </summary>
    private string DecimalDisplayString(double? value)
    {
        if (value == null)
        {
            return null;
        }

        return DecimalDisplayString(value.Value);
    }

    private void NextClick()
    {
        // This guards the upper bound. With PagesCount 3, the page stops at index 2.
        if (CurrentPageNumber < PagesCount - 1)
        {
            CurrentPageNumber++;
        }
    }

    private void PreviousClick()
    {
        // This keeps the page from going below zero.
        if (CurrentPageNumber > 0)
        {
            CurrentPageNumber--;
        }
    }

    /// <summary>
    /// The IsFiltered setter raises Results only on a change. The extra notification refreshes
    /// results when a new search is entered while filtering is already on.
    /// </summary>
    private void TextBoxEnter()
    {
        IsFiltered = true;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Results)));
    }

    private void ExportValidationResults()
    {
        // The export work is left to the event handler, which receives the repository together
        // with the same regex and parser used for display.
        new ServiceLocatorHelper().GetInstance<IEventBus>().PublishEvent(new ExportValidationResultsEvent(ValidationResultsRepository, _variableRegex, _parser));
    }

    private bool ValidationResultsPresent() => ValidationResultsRepository.FailedResultsRepository.HasResults;

    /// <summary>
    /// The "as" cast yields null when the row's DataContext is not a ValidationResult. The
    /// DockingManager is passed along so the handler can place the presentation.
    /// </summary>
    internal void RowDoubleClick(DataGridRow row) => 
        ServiceLocator.Current.GetInstance<IEventBus>().PublishEvent(new PresentValidationResultEvent(row.DataContext as ValidationResult, DockingManager));
}
