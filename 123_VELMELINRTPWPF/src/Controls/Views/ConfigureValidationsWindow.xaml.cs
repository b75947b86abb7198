using System.Windows;
using VELMELIN.RTP.WPF.Controls.ViewModels;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    /// <summary>
    /// Lets the user enable or disable the container's validation rules.
    /// </summary>
    public partial class ConfigureValidationsWindow : Window
    {
        public ConfigureValidationsWindow()
        {
            this.InitializeComponent();
            this.Owner = Application.Current.MainWindow;

            var viewModel = new ConfigureValidationsViewModel();
            viewModel.ReloadValidations();
            this.DataContext = viewModel;
        }
    }
}
