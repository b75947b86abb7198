/*
 * Page code-behind that only runs InitializeComponent, leaving layout and behaviour to its XAML.
 */
namespace VELMELIN.RTK.WPF.ImportExport.Views.Pages;

using System.Windows.Controls;

public partial class ImportChooseFileFormatPage : Page
{
    #region Constructor

    public ImportChooseFileFormatPage()
    {
        InitializeComponent();
    }

    #endregion Constructor
}
