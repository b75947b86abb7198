/*
 * WPF page whose constructor just loads the elements declared in its XAML.
 */
namespace VELMELIN.RTK.WPF.ImportExport.Views.Pages;

using System.Windows.Controls;

public partial class ImportChooseReportPage : Page
{
    #region Constructor

    public ImportChooseReportPage()
    {
        InitializeComponent();
    }

    #endregion Constructor
}
