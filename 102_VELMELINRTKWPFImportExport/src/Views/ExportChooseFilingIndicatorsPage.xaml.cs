/*
 * Code-behind for a WPF page; the constructor only loads the markup declared in its XAML.
 */
namespace VELMELIN.RTK.WPF.ImportExport.Views;

using System.Windows;
using System.Windows.Controls;
using VELMELIN.RTK.WPF.ImportExport.ViewModels;

public partial class ExportChooseFilingIndicatorsPage : Page
{
    #region Constructor

    public ExportChooseFilingIndicatorsPage()
    {
        InitializeComponent();
    }

    #endregion Constructor
}
