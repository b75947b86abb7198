/*
 * Code-behind for a busy indicator user control; it only loads the control's XAML.
 */
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.Components.LoadingWindow.Controls.Views
{
    /// <summary>
    /// Interaction logic for BusyIndicator.xaml
    /// </summary>
    public partial class BusyIndicator : UserControl
    {
        public BusyIndicator()
        {
            InitializeComponent();
        }
    }
}
