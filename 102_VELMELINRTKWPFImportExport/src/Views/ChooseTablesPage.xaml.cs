/*
 * Code-behind for a WPF page whose content comes from its XAML markup.
 */
namespace VELMELIN.RTK.WPF.ImportExport.Views;

using System.Windows.Controls;

public partial class ChooseTablesPage : Page
{
    #region Constructor

    public ChooseTablesPage()
    {
        InitializeComponent();
    }

    #endregion Constructor
}
