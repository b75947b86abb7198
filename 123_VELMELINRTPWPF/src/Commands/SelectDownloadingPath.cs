/*
 * Lets the user pick a download folder in a folder browser dialog. On OK it stores the path in the
 * settings provider, saves it, calls RegisterContainerUtility(null) and then raises OnPathChanged
 * so listeners run after the new path is saved. Cancelling the dialog changes nothing and raises
 * no event.
 */
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.WPF.Helpers;
using System;
using System.Windows.Forms;
using System.Windows.Input;

namespace VELMELIN.RTP.WPF.Commands
{
    class SelectDownloadingPath : Command, ICommand
    {
        #region OnPathChanged

        public delegate void OnPathChangedDelegate();

        #endregion
        public event OnPathChangedDelegate OnPathChanged;

        #region ICommand Members

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The using block disposes the dialog when it closes, whatever the user chose.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ServiceLocatorHelper serviceLocatorHelper = new ServiceLocatorHelper();
                    SettingsProvider settingsProvider = serviceLocatorHelper.SettingsProvider;

                    settingsProvider.DownloadDirectory = dialog.SelectedPath;
                    settingsProvider.Save();

                    serviceLocatorHelper.RegisterContainerUtility(null);

                    OnPathChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// CanExecute always returns true, so raising CanExecuteChanged only makes bound controls
        /// query it again.
        /// </summary>
        public override void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, null);
        }
        #endregion
        #region Other
        public void SetUpdateContainerListAction(Action updateContainerList)
        {
        }
        #endregion
    }

}
