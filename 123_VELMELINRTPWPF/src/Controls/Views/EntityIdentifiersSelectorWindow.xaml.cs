/*
 * Code-behind for a window whose data grid clears every cell selection as soon as it changes, so
 * cells never stay highlighted.
 */
using System.Windows;
using System.Windows.Controls;
using VELMELIN.RTP.WPF.Controls.ViewModels;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class EntityIdentifiersSelectorWindow : Window
    {
        public EntityIdentifiersSelectorWindow()
        {
            this.InitializeComponent();
        }

        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            (sender as DataGrid).UnselectAllCells();
        }
    }
}
