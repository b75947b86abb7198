using System.Windows;

namespace VELMELIN.RTK.WPF.ImportExport.Views
{
    /// <summary>
    /// Interaction logic for ArelleResultsWindow.xaml
    /// </summary>
    public partial class ArelleResultsWindow : Window
    {
        /// <summary>
        /// Only loads the XAML; any DataContext is supplied from outside this class.
        /// </summary>
        public ArelleResultsWindow()
        {
            InitializeComponent();
        }
    }
}
