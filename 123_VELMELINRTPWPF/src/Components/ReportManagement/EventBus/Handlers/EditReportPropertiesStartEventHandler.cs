/*
 * Opens the report properties dialog for an existing report. It first loads modules, entity
 * identifiers from "entityidentifiers.json", currencies and the default currency, and checks that
 * the report's identifier and scheme are in that list. The check runs before any UI work, so a
 * failed check opens no dialog. The dialog's view model is built from the report and a properties
 * view model with the module choice locked.
 */
using VELMELIN.RTK.WPF.Controls.ReportProperties.ViewModels;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Views;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using System;
using System.Linq;
using System.Windows;
using VELMELIN.RTP.Settings;
using VELMELIN.RTK.DPM.DTO.Repository;
using GalaSoft.MvvmLight.Threading;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
    public class EditReportPropertiesStartEventHandler : IEventHandler<EditReportPropertiesStartEvent>
    {
        public void Handle(EditReportPropertiesStartEvent _event)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();
            var modules = serviceLocatorHelper.GetInstance<IModuleRepository>().GetAll();
            var entityIdentifierHelper = new EntityIdentifierHelper("entityidentifiers.json");
            var entityIdentifiers = entityIdentifierHelper.GetEntityIdentifiers();
            var eventBusInstance = serviceLocatorHelper.EventBus;
            var currencies = new CurrenciesHelper().GetCurrencies();
            var defaultCurrency = serviceLocatorHelper.SettingsProvider.DefaultCurrency;

            // The identifier and the scheme must both match the same entry. If no entry matches,
            // an exception with a looked-up message is thrown and Handle ends here.
            if (entityIdentifiers.FirstOrDefault(x => x.Identifier == _event.Report.Identifier && x.Scheme == _event.Report.Scheme) == null)
                throw new Exception(serviceLocatorHelper.MessageProvider.GetMessageStructure("EditReportPropertiesStartEventHandler").Message);

            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                var reportPropertiesViewModel = new ReportPropertiesViewModel(modules, entityIdentifiers, eventBusInstance, currencies, defaultCurrency);
                // The module selector is disabled, so the module stays fixed while the report is
                // edited; only the other properties can be changed.
                reportPropertiesViewModel.ReportModuleEnabled = false;

                new ReportPropertiesWindow
                {
                    DataContext = new EditReportPropertiesWindowViewModel(_event.Report, reportPropertiesViewModel, eventBusInstance, serviceLocatorHelper.MessageProvider),
                    Owner = Application.Current.MainWindow
                }.ShowDialog();
            });
        }
    }
}
