using System.Windows.Controls;
using GalaSoft.MvvmLight.Ioc;
using VELMELIN.RTP.WPF.Controls.Models;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    /// <summary>
    /// The cell properties panel of the main window, over the one view model that
    /// TableSelectedCellsChangedEventHandler fills.
    /// </summary>
    public partial class CellPropertiesView : UserControl
    {
        public CellPropertiesView()
        {
            this.InitializeComponent();
            this.DataContext = SimpleIoc.Default.GetInstance<ICellPropertiesViewModel>();
        }
    }
}
