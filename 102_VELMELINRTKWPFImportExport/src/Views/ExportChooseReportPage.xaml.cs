/*
 * WPF page code-behind whose constructor just builds the element tree defined in its XAML file.
 */
namespace VELMELIN.RTK.WPF.ImportExport.Views;

using System.Windows.Controls;
using VELMELIN.RTK.WPF.ImportExport.ViewModels;

public partial class ExportChooseReportPage: Page
{
    #region Constructor

    public ExportChooseReportPage()
    {
        InitializeComponent();
    }

    #endregion Constructor
}
