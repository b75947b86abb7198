/*
 * Registers the database-opening handlers. RegisterEventHandlers runs this after the file-dialog,
 * licensing and container-management groups and before the tab group, which lives in its own part.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterDatabaseOpeningEventHandlers(IEventBus eventBus)
        {
            // The licence check, the load-error handler and the database registration are built
            // without the bus; the other five receive it.
            eventBus.RegisterEventHandler(new CheckContainerAgainstLicenseEventHandler());
            eventBus.RegisterEventHandler(new CopyDatabaseFileEventHandler(eventBus));
            eventBus.RegisterEventHandler(new LoadDatabaseErrorEventHanlder());
            eventBus.RegisterEventHandler(new LoadNewContainerEventHandler(eventBus));
            eventBus.RegisterEventHandler(new LoadValidationsEventHandler(eventBus));
            eventBus.RegisterEventHandler(new OpenCreateNewContainerWindowEventHandler(eventBus));
            eventBus.RegisterEventHandler(new OpenDatabaseFromFilePathEventHandler(eventBus));
            eventBus.RegisterEventHandler(new RegisterDatabaseEventHandler());
        }
    }
}
