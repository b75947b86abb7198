/*
 * Returns the directory for downloads. The stored setting is used when it is non-empty. When it is
 * empty, the user picks a folder in a folder browser and the result is saved to the settings
 * before being returned. The dialog is marshalled onto the UI thread, so callers on other threads
 * can ask for the path.
 */
using System.IO;
using System.Windows.Forms;
using CommonServiceLocator;
using static System.AppDomain;

namespace VELMELIN.RTP.WPF.Helpers
{
    /// <summary>
    /// Class for helping with download paths
    /// </summary>
    public class DownloadPathHelper
    {
        private readonly ServiceLocatorHelper _serviceLocatorHelper;

        public DownloadPathHelper()
        {
            _serviceLocatorHelper = new ServiceLocatorHelper();
        }
        public string GetDownloadPath()
        {
            // If the user cancels the dialog, the containers folder under the application base
            // directory is returned and saved the same way as a chosen folder.
            if (string.IsNullOrEmpty(ServiceLocator.Current.GetInstance<RTP.Settings.SettingsProvider>().DownloadDirectory))
            {
                var path = SelectPath();
                _serviceLocatorHelper.SettingsProvider.DownloadDirectory = path;
                _serviceLocatorHelper.SettingsProvider.Save();
                return path;
            }

            return _serviceLocatorHelper.SettingsProvider.DownloadDirectory;
        }

        private string SelectPath() =>
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                using (var folderBrowserDialog = new FolderBrowserDialog())
                {
                    folderBrowserDialog.Description = _serviceLocatorHelper.MessageProvider.GetMessageStructure("DownloadPathHelper_PathDescription").Message;
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        return folderBrowserDialog.SelectedPath;
                    }

                    return Path.Combine(CurrentDomain.BaseDirectory, "containers");
                }

            });
    }
}
