/*
 * Code-behind for the settings window: it creates its own view model, closes on Escape and copies
 * the password box's text into the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using VELMELIN.RTP.WPF.Components.Settings.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.Settings.Controls.Views
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
        public SettingsWindow()
        {
            InitializeComponent();
            // Every caller opens the window bare, so it makes its own view model.
            DataContext = new SettingsWindowViewModel();
            this.KeyDown += KeyDownHandler;
        }
        
        private void KeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// PasswordBox.Password cannot be data-bound, so each change is copied to the view model by
        /// hand.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                ((SettingsWindowViewModel)this.DataContext).Password = ((PasswordBox)sender).Password;
            }
        }
    }
}
