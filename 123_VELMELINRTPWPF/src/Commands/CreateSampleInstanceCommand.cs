/*
 * Opens the sample instance generator window, with a tooltip and enabled state driven by the
 * database registration and the licence right for instance generation. Execute loads the modules,
 * currencies, entity identifiers, default currency and event bus first, then builds the window and
 * its view model on the UI dispatcher. RaiseCanExecuteChanged refreshes both tooltip properties
 * before signalling CanExecuteChanged, so bound controls re-read the text and visibility together
 * with the enabled state.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.Components.ReportManagement.Controls.ViewModels;
using VELMELIN.RTP.WPF.Components.ReportManagement.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using GalaSoft.MvvmLight.Threading;
using System.Windows;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using System.ComponentModel;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace VELMELIN.RTP.WPF.Commands
{
    internal class CreateSampleInstanceCommand : Command, ICommand, INotifyPropertyChanged
    {
        private readonly ServiceLocatorHelper _serviceLocatorHelper = new ServiceLocatorHelper();
        private readonly LicenseHelper _licenseHelper = new ServiceLocatorHelper().LicenseHelper;

        public string Tooltip
        {
            get
            {
                // Without the InstanceGeneration right the tooltip shows the upgrade message
                // instead of the normal description, matching the licence check in CanExecute.
                if (!_licenseHelper.CurrentPackageHasRight(Right.InstanceGeneration))
                    return _serviceLocatorHelper.MessageProvider.GetMessageStructure("FunctionalityNotEnabled_Upgrade").Message;

                return _serviceLocatorHelper.MessageProvider.GetMessageStructure("CreateSampleReport").Message;
            }
        }

        public bool ShowTooltip
        {
            get
            {
                ServiceLocatorHelper serviceLocatorHelper = new ServiceLocatorHelper();
                return serviceLocatorHelper.IsRegistered<VELMELIN.DAL.Connector.IDatabase>();
            }
        }

        public event System.EventHandler CanExecuteChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool CanExecute(object parameter)
        {
            var _serviceLocatorHelper = new ServiceLocatorHelper();

            // Both conditions must hold; a registered database alone is not enough when the
            // licence lacks the right.
            return _serviceLocatorHelper.IsRegistered<VELMELIN.DAL.Connector.IDatabase>() && _licenseHelper.CurrentPackageHasRight(Right.InstanceGeneration);
        }

        public void Execute(object parameter)
        {
            IEnumerable<IModule> modules = _serviceLocatorHelper.GetInstance<VELMELIN.RTK.DPM.DTO.Repository.IModuleRepository>().GetAll(); ;
            IEnumerable<string> currencies = new CurrenciesHelper().GetCurrencies();
            // Entity identifiers are read through EntityIdentifierHelper from the file name given
            // here.
            IEnumerable<IEntityIdentifier> entityIdentifiers = new EntityIdentifierHelper("entityidentifiers.json").GetEntityIdentifiers();
            string defaultCurrency = _serviceLocatorHelper.SettingsProvider.DefaultCurrency;
            IEventBus eventBus = _serviceLocatorHelper.EventBus;

            // Invoke runs the block synchronously on the UI thread, so the window is created there
            // and Execute does not return until the dialog closes.
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                SampleInstanceGeneratorWindow sampleInstanceGeneratorWindow = new SampleInstanceGeneratorWindow();
                // Setting the main window as owner keeps this window above it and tied to it while
                // shown.
                sampleInstanceGeneratorWindow.Owner = Application.Current.MainWindow;

                SampleInstanceGeneratorViewModel sampleInstanceGeneratorViewModel =
                    new SampleInstanceGeneratorViewModel(
                        modules, entityIdentifiers, currencies, defaultCurrency,
                        eventBus, sampleInstanceGeneratorWindow);

                sampleInstanceGeneratorWindow.DataContext = sampleInstanceGeneratorViewModel;

                sampleInstanceGeneratorWindow.ShowDialog();
            });
        }

        public override void RaiseCanExecuteChanged()
        {
            // These strings must match the property names Tooltip and ShowTooltip exactly.
            OnPropertyChanged("Tooltip");
            OnPropertyChanged("ShowTooltip");
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
