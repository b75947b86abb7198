using System.Windows;

namespace VELMELIN.RTK.WPF.ImportExport.Views
{
    /// <summary>
    /// Interaction logic for WizardWindow.xaml
    /// </summary>
    public partial class WizardWindow : Window
    {
        /// <summary>
        /// Only loads the XAML; any DataContext is supplied from outside this class.
        /// </summary>
        public WizardWindow()
        {
            InitializeComponent();
        }
    }
}
