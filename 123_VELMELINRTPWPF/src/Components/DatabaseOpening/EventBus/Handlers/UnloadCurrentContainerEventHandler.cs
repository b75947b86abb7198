/*
 * Tears down the open container. It releases the database connections and unregisters the DAL
 * database, then drops the validation rules repository and points the results grid at an empty
 * one. It also unregisters the filing indicator helper, clears the saved file path and the report
 * list, resets the main window on the UI thread, and closes the loading window. Finally it forces
 * garbage collection with finalizers so that released objects stop holding files.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Components.RecentContainers;
using VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Views;
using VELMELIN.RTK.DPM.DTO;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class UnloadCurrentContainerEventHandler : EventHandlerBase,
        IEventHandler<UnloadCurrentContainerEvent>
    {
        public UnloadCurrentContainerEventHandler(IEventBus eventBus)
            :base(eventBus)
        {}

        public void Handle(UnloadCurrentContainerEvent _event)
        {
            var srlHelper = new ServiceLocatorHelper();

            // Each unregister step checks the registration first, so unloading when no container
            // is open does nothing for that part.
            UnregisterIDatabase(srlHelper);

            UnregisterIValidationRuleProvider(srlHelper);

            UnregisterFilingIndicatorHelper(srlHelper);
            // An empty path is saved, the counterpart of the path written when a file is opened.
            srlHelper.SettingsProvider.DatabaseFilePath = string.Empty;
            srlHelper.SettingsProvider.Save();
            srlHelper.GetInstance<IReportsTableViewModel>().ClearReportList();
            
            // The window and the properties view model are changed on the UI thread, and Invoke
            // blocks until that is done.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = Application.Current.MainWindow as MainWindow;
                mainWindow.open_report.IsEnabled = false;
                mainWindow.create_report.IsEnabled = false;
                mainWindow.Title = "ATOME: Particles";

                srlHelper.GetInstance<ICellPropertiesViewModel>().ClearPropertiesWindow(true);
            });

            eventBus.PublishEvent<LoadingWindowCloseEvent>(new LoadingWindowCloseEvent(true));

            // Added to ensure no files are locked
            GC.Collect();

            // Wait for finalizers to free unmanaged resources
            GC.WaitForPendingFinalizers();

            // Run GC again to clean up any leftover objects
            GC.Collect();
        }

        private void UnregisterIDatabase(ServiceLocatorHelper serviceLocatorHelper)
        {
            if (serviceLocatorHelper.IsRegistered<IDatabase>())
            {
                // The instance is fetched before unregistering so it can still be disposed
                // afterwards.
                IDatabase iDatabase = serviceLocatorHelper.GetInstance<IDatabase>();

                serviceLocatorHelper.Unregister<IDatabase>();

                // This is the counterpart of the RegisterDatabase call made when a container is
                // registered.
                serviceLocatorHelper.UnregisterDatabase();

                iDatabase.Dispose();
            }

            // Database from SQLite3MultipleCiphers adapter
            if (serviceLocatorHelper.IsRegistered<IDbConnection>())
            {
                // The connection is disposed through the IDbConnection registration.
                serviceLocatorHelper.GetInstance<IDbConnection>().Dispose();
            }
        }

        private void UnregisterIValidationRuleProvider(ServiceLocatorHelper serviceLocatorHelper)
        {
            if (serviceLocatorHelper.IsRegistered<IValidationRulesRepository>())
            {
                serviceLocatorHelper.Unregister<IValidationRulesRepository>();
            }

            ValidationResultsDataGridViewModel vm = serviceLocatorHelper.GetInstance<ValidationResultsDataGridViewModel>();
            // A shared empty repository replaces the old one, so the results grid no longer reads
            // from the unloaded container.
            vm.ValidationResultsRepository = EmptyValidationResultsRepository.Instance;
        }

        private void UnregisterFilingIndicatorHelper(ServiceLocatorHelper serviceLocatorHelper)
        {
            // Checking first lets this run when no helper was ever registered, such as on an
            // unload before any reports were loaded.
            if (serviceLocatorHelper.IsRegistered<FilingIndicatorHelper>())
            {
                serviceLocatorHelper.Unregister<FilingIndicatorHelper>();
            }
        }
    }
}
