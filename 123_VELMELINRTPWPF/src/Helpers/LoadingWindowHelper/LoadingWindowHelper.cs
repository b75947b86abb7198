using System.Collections.Generic;
using System.Windows;

namespace VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper
{
    /// <summary>
    /// Shows one loading window for the whole program and disables the main window while it is up.
    /// An owner that shows it and then hands its work to a later one (a table build, a structure
    /// change, both ending in DisplayCellEvent) leaves the closing to that later owner.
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
                    Application.Current.MainWindow.IsEnabled = false;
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
        /// Closes the window, unless the owner showed it before the last owner that did: then
        /// that owner keeps it open. An owner that never showed it (an error) closes it too.
        /// </summary>
        public static void CloseLoadingWindow(object owner)
        {
            lock (_owners)
            {
                if (_owners.LastOrDefault() != owner && _owners.Remove(owner))
                {
                    return;
                }
            }
            CloseLoadingWindow(true);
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
