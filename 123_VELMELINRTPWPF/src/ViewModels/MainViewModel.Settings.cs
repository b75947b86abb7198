/*
 * Each run opens a new settings window modally over the main window; ShowDialog holds the command
 * until that window closes.
 */
using System.Windows;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.WPF.Components.Settings.Controls.Views;

namespace VELMELIN.RTP.WPF.ViewModels
{
    public partial class MainViewModel
    {
        partial void CreateSettingsCommands()
        {
            OpenSettingsCommand = new CommandHandler(parameter =>
            {
                var settingsWindow = new SettingsWindow { Owner = Application.Current.MainWindow };
                settingsWindow.ShowDialog();
            }, parameter => true);
        }
    }
}
