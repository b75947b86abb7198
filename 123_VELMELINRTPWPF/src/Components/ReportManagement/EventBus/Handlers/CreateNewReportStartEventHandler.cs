/*
 * Collects the data a new report needs and then opens the report properties dialog as a modal
 * window over the main window. That data is modules, entity identifiers read from
 * "entityidentifiers.json", currencies and the default currency. All lookups run on the handler's
 * thread before the UI call. The dialog's view model gets the event bus, so later steps are driven
 * by events it publishes rather than by this handler.
 */
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.Settings;
using VELMELIN.RTK.WPF.Controls.ReportProperties.ViewModels;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Views;
using GalaSoft.MvvmLight.Threading;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
    public class CreateNewReportStartEventHandler : IEventHandler<CreateNewReportStartEvent>
    {
        public void Handle(CreateNewReportStartEvent _event)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();
            var modules = serviceLocatorHelper.GetInstance<IModuleRepository>().GetAll();
            var eventBusInstance = serviceLocatorHelper.EventBus;
            var entityIdentifierHelper = new EntityIdentifierHelper("entityidentifiers.json");
            var entityIdentifiers = entityIdentifierHelper.GetEntityIdentifiers();
            var currencies = new CurrenciesHelper().GetCurrencies();
            var defaultCurrency = serviceLocatorHelper.SettingsProvider.DefaultCurrency;

            // ShowDialog blocks inside a synchronous Invoke, so Handle does not return until the
            // user closes the dialog.
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                new ReportPropertiesWindow
                {
                    DataContext = new CreateNewReportWindowViewModel(new ReportPropertiesViewModel(modules, entityIdentifiers, eventBusInstance, currencies, defaultCurrency), eventBusInstance, serviceLocatorHelper.MessageProvider),
                    Owner = Application.Current.MainWindow
                }.ShowDialog();
            });
        }
    }
}
