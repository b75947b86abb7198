/*
 * Code-behind for the process progress window; the constructor only builds the visual tree
 * described by its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTK.WPF.ImportExport.Views
{
    /// <summary>
    /// Interaction logic for ProcessProgressWindow.xaml
    /// </summary>
    public partial class ProcessProgressWindow : Window
    {
        public ProcessProgressWindow()
        {
            InitializeComponent();
        }
    }
}
