/*
 * Opens the validation configuration window as a modal dialog, enabled only once an IDatabase
 * implementation is registered with the service locator.
 */
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System;
using System.Windows;
using System.Windows.Input;

namespace VELMELIN.RTP.WPF.Commands
{
    public class ConfigureValidationsCommand : Command, ICommand
    {
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            ServiceLocatorHelper serviceLocatorHelper = new ServiceLocatorHelper();
            
            return serviceLocatorHelper.IsRegistered<VELMELIN.DAL.Connector.IDatabase>();
        }

        public void Execute(object parameter)
        {
            ConfigureValidationsWindow configureValidationsWindow = new ConfigureValidationsWindow();
            // ShowDialog blocks Execute until the user closes the window.
            configureValidationsWindow.ShowDialog();
        }

        public override void RaiseCanExecuteChanged()
        {
            // Bound controls re-query CanExecute when this event fires.
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
    }
}
