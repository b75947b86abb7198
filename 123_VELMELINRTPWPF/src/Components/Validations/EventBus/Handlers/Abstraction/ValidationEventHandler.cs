namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers.Abstraction
{
    using System.Windows;
    using CommonServiceLocator;
    using Microsoft.Extensions.Logging;
    using VELMELIN.Particles.Validation.Engine.Validators;
    using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
    using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
    using VELMELIN.RTP.WPF.Extensions;
    using VELMELIN.RTP.WPF.Helpers;
    using VELMELIN.RTP.WPF.Helpers.Interfaces;
    using VELMELIN.RTP.WPF.Views;
    using Xceed.Wpf.AvalonDock;

    /// <summary>
    /// What the validation handlers share: clearing the marks of the previous run, bringing the
    /// results tab forward and the logger a validator is built with.
    /// </summary>
    public abstract class ValidationEventHandler : EventHandlerBase
    {
        protected ValidationEventHandler(IEventBus eventBus) : base(eventBus) { }

        /// <summary>
        /// Clears the cells and headers marked by a presented result in every open table, and the
        /// tab colours. Runs on the UI thread.
        /// </summary>
        protected void ClearPreviousValidationResultsPresentation(DockingManager dockingManager)
        {
            foreach (var tableManager in ServiceLocator.Current.GetAllInstances<ITableManager>())
            {
                tableManager.ClearValidationResultPresentation();
            }

            dockingManager?.ClearTabColors();
        }

        /// <summary>
        /// Selects the validation results tab of the main window.
        /// </summary>
        protected void SetValidationTabActive(DockingManager dockingManager)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if ((dockingManager != null ? Window.GetWindow(dockingManager) : Application.Current.MainWindow) is MainWindow mainWindow)
                {
                    mainWindow.validationResultsTab.IsSelected = true;
                }
            });
        }

        /// <summary>
        /// An ILogger&lt;T&gt; for the validator named (ReportValidator, TableValidator), made by the
        /// container's logger factory.
        /// </summary>
        protected ILogger CreateLogger(string validatorName)
        {
            var loggerFactory = new ServiceLocatorHelper().GetInstance<ILoggerFactory>();

            return validatorName == nameof(TableValidator) ? loggerFactory.CreateLogger<TableValidator>() : loggerFactory.CreateLogger<ReportValidator>();
        }
    }
}
