/*
 * Finishes opening a container on the UI side. On the dispatcher thread it enables the main
 * window's open and create report controls, puts the current database file path into the title,
 * and loads the database's currencies into the cell properties view model. Afterwards, outside the
 * dispatcher, it builds a filing indicator helper for the database and registers it in the service
 * locator.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper.Resources;
using VELMELIN.RTP.WPF.Views;
using System.Windows;
using static VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper.FilingIndicatorHelper;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class LoadReportsEventHandler : EventHandlerBase,
        IEventHandler<LoadReportsEvent>
    {
        public LoadReportsEventHandler(IEventBus eventBus)
            :base(eventBus)
        {}

        public void Handle(LoadReportsEvent _event)
        {
            var srlHelper = new ServiceLocatorHelper();
            // Window controls and view model properties are changed on the UI thread. Invoke
            // blocks until this block has finished.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = Application.Current.MainWindow as MainWindow;
                mainWindow.open_report.IsEnabled = true;
                mainWindow.create_report.IsEnabled = true;
                mainWindow.Title = "ATOME: Particles [" + new ServiceLocatorHelper().SettingsProvider.DatabaseFilePath + "]";

                var vm = srlHelper.GetInstance<ICellPropertiesViewModel>();
                vm.Currencies = CurrenciesHelper.GetDatabaseCurrencies(_event.DatabaseInput.Database);
            });
            // This runs after the UI block returns, on the handler's own thread.
            RegisterFilingIndicatorHelper(_event.DatabaseInput.Database);
        }

        private void RegisterFilingIndicatorHelper(IDatabase database)
        {
            var srlHelper = new ServiceLocatorHelper();

            SolvencyTableToFilingIndicatorMappingProvider mapping = new SolvencyTableToFilingIndicatorMappingProvider(database);

            FilingIndicatorHelper helper = new FilingIndicatorHelper(database, mapping);

            // The factory returns the same helper instance every time. The unload handler
            // unregisters it.
            srlHelper.Register<FilingIndicatorHelper>(() => { return helper; });
        }
    }
}
