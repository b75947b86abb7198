/*
 * Registers the handlers for creating and editing reports, making a sample report and opening the
 * entity identifier window.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers;
using VELMELIN.RTP.WPF.EventHandler;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterReportManagementEventHandlers(IEventBus eventBus)
        {
            // Creating a report and editing its properties each use a start and finished pair: the
            // start handler is built without the bus, the finished handler with it.
            eventBus.RegisterEventHandler(new CreateNewReportStartEventHandler());
            eventBus.RegisterEventHandler(new CreateNewReportFinishedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new EditReportPropertiesStartEventHandler());
            eventBus.RegisterEventHandler(new EditReportPropertiesFinishedEventHandler(eventBus));
            // The sample-report and entity-identifier handlers also receive the bus.
            eventBus.RegisterEventHandler(new CreateSampleReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new OpenEntityIdentifierWindowEventHandler(eventBus));
        }
    }
}
