using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.Components.Licensing.Controls.PackageSelector.Views
{
    /// <summary>
    /// Interaction logic for PackageSelectorWindow.xaml
    /// </summary>
    public partial class PackageSelectorWindow : Window
    {
        public PackageSelectorWindow()
        {
            InitializeComponent();
        }

        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // workaround against datagrid cell selection of user
            (sender as DataGrid).UnselectAllCells();
        }
    }
}
