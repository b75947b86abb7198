/*
 * Main window that gives the MainViewModel its close request first.
 */
using System.ComponentModel;
using System.Windows;
using VELMELIN.RTP.WPF.ViewModels;

namespace VELMELIN.RTP.WPF.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            (DataContext as MainViewModel)?.Closing(e);
            // Runs after the view model, so a Cancel it set is seen by Closing handlers.
            base.OnClosing(e);
        }
    }
}
