using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;

namespace VELMELIN.RTP.WPF.Components.Validations.Controls.Views
{
    /// <summary>
    /// The validation results grid of the main window, over the one results view model the
    /// validation handlers update.
    /// </summary>
    public partial class ValidationResultsDataGrid : UserControl
    {
        public ValidationResultsDataGrid()
        {
            this.InitializeComponent();
            this.DataContext = SimpleIoc.Default.GetInstance<ValidationResultsDataGridViewModel>();
        }

        private void DataGridRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ((ValidationResultsDataGridViewModel)this.DataContext).RowDoubleClick((DataGridRow)sender);
        }
    }
}
