using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        /// <summary>
        /// The container steps that reach the table tabs and the main window's panels (cell
        /// properties, validation results).
        /// </summary>
        static partial void RegisterDatabaseOpeningTabEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new CloseAllTabsEventHandler(eventBus));
            eventBus.RegisterEventHandler(new EnsureAllTablesSavedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new LoadReportsEventHandler(eventBus));
            eventBus.RegisterEventHandler(new UnloadCurrentContainerEventHandler(eventBus));
        }
    }
}
