using System.Windows;
using VELMELIN.RTP.WPF.Controls.ViewModels;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    /// <summary>
    /// Asks which licensed container to copy and where to put the copy.
    /// </summary>
    public partial class CreateNewContainterWindow : Window
    {
        public CreateNewContainterWindow(CreateNewContainerViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// True once the user confirmed with Create; closing the window any other way leaves it
        /// false.
        /// </summary>
        public bool Accepted { get; private set; }

        private void CreateButton_Click(object sender, RoutedEventArgs e)
        {
            Accepted = true;
            Close();
        }
    }
}
