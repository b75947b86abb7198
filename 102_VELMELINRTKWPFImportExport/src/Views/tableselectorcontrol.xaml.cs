/*
 * Code-behind for the table selector control, whose constructor does nothing beyond loading the
 * matching XAML content.
 */
using System.Windows.Controls;


namespace VELMELIN.RTK.WPF.ImportExport.Views
{
    /// <summary>
    /// Interaction logic for TableSelectorControl.xaml
    /// </summary>
    public partial class TableSelectorControl : UserControl
    {
        public TableSelectorControl()
        {
            InitializeComponent();
        }

    }
}
