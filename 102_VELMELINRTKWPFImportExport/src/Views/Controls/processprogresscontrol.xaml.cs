/*
 * Code-behind for a progress user control; its constructor only builds the visual tree defined in
 * the matching XAML.
 */
using System.Windows.Controls;

namespace VELMELIN.RTK.WPF.ImportExport.Views.Controls
{
    /// <summary>
    /// Interaction logic for ProcessProgressControl.xaml
    /// </summary>
    public partial class ProcessProgressControl : UserControl
    {
        public ProcessProgressControl()
        {
            InitializeComponent();
        }
    }
}
