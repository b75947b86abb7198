/*
 * Code-behind for the filing indicator selector: both constructors build the XAML content, one
 * first attaching a FilingIndicatorSelectorViewModel as DataContext, and a grid handler clears any
 * cell selection as soon as it happens.
 */
using VELMELIN.RTK.WPF.ImportExport.ViewModels;
using VELMELIN.RTK.WPF.ImportExport.Views.Controls;
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTK.WPF.ImportExport.Views
{
    /// <summary>
    /// Interaction logic for FilingIndicatorSelectorControl.xaml
    /// </summary>
    public partial class FilingIndicatorSelectorControl : UserControl
    {
        public FilingIndicatorSelectorControl()
        {
            InitializeComponent();
        }
        public FilingIndicatorSelectorControl(FilingIndicatorSelectorViewModel filingIndicatorSelectorViewModel)
        {
            // DataContext is set before InitializeComponent, so bindings resolve against the view
            // model as the XAML loads.
            DataContext = filingIndicatorSelectorViewModel;
            InitializeComponent();
        }
        private void FilingIndicatorGrid_Selected(object sender, RoutedEventArgs e)
        {
            //we don't want selection since we are using checkboxes only
            FilingIndicatorGrid.UnselectAllCells();
        }
    }
}
