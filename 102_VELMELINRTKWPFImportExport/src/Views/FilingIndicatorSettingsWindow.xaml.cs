/*
 * Window whose FilingIndicatorSelector is bound to a view model built from the given report and
 * indicator repository. SetIndicators_Click makes that view model save its filing indicators and
 * then closes the window; CloseWindow_Click only closes it.
 */
using System.Windows;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.ViewModels;

namespace VELMELIN.RTK.WPF.ImportExport.Views;

public partial class FilingIndicatorSettingsWindow : Window
{
    #region Constructor

    public FilingIndicatorSettingsWindow(IReport report, IFilingIndicatorRepository indicatorRepository)
    {
        InitializeComponent();

        // Must follow InitializeComponent, which creates the FilingIndicatorSelector element.
        this.FilingIndicatorSelector.DataContext = new FilingIndicatorSelectorViewModel(report, indicatorRepository);
    }

    #endregion Constructor

    private void SetIndicators_Click(object sender, RoutedEventArgs e)
    {
        var selectorViewModel = this.FilingIndicatorSelector.DataContext as FilingIndicatorSelectorViewModel;
        selectorViewModel.SaveFilingIndicators();
        Close();
    }

    private void CloseWindow_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
