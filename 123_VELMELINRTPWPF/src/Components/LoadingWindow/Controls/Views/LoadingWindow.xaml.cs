/*
 * Loading window owned by the main window, showing a status text that Update replaces.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.Components.LoadingWindow.Controls.Views
{
    /// <summary>
    /// Interaction logic for LoadingWindow.xaml
    /// </summary>
    public partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;
        }

        public void Update(string msg)
        {
            StatusLabel.Text = msg;
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            // Minimizes the owner, the main window, rather than this window itself.
            Owner.WindowState = WindowState.Minimized;
        }
    }
}
