using System.Collections.Generic;
using System.Windows;

namespace VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper
{
    /// <summary>
    /// Shows one loading window for the whole program. Callers that pass themselves as owner keep it
    /// open until each of them has closed it.
    /// </summary>
    public static class LoadingWindowHelper
    {
        private static readonly List<object> _owners = new List<object>();
        private static Components.LoadingWindow.Controls.Views.LoadingWindow _loadingWindow;

        public static void DisplayLoadingWindow(string message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_loadingWindow == null)
                {
                    _loadingWindow = new Components.LoadingWindow.Controls.Views.LoadingWindow();
                    _loadingWindow.Show();
                }
                _loadingWindow.Update(message);
            });
        }

        public static void DisplayLoadingWindow(object owner, string message)
        {
            lock (_owners)
            {
                _owners.Add(owner);
            }
            DisplayLoadingWindow(message);
        }

        /// <summary>
        /// Closes the window once no other owner still holds it.
        /// </summary>
        public static void CloseLoadingWindow(object owner)
        {
            lock (_owners)
            {
                _owners.Remove(owner);
                if (_owners.Count > 0)
                {
                    return;
                }
            }
            CloseLoadingWindow(false);
        }

        /// <summary>
        /// Closes the window whoever holds it.
        /// </summary>
        public static void CloseLoadingWindow(bool enableMainWindow)
        {
            lock (_owners)
            {
                _owners.Clear();
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                _loadingWindow?.Close();
                _loadingWindow = null;
                if (enableMainWindow)
                {
                    Application.Current.MainWindow.IsEnabled = true;
                }
            });
        }

        /// <summary>
        /// Forgets the owner but leaves the window open.
        /// </summary>
        public static void Unregister(object owner)
        {
            lock (_owners)
            {
                _owners.Remove(owner);
            }
        }
    }
}
