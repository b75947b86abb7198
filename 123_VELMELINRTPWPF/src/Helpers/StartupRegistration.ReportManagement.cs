using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterReportManagementEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new CreateNewReportStartEventHandler());
            eventBus.RegisterEventHandler(new CreateNewReportFinishedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new EditReportPropertiesStartEventHandler());
            eventBus.RegisterEventHandler(new EditReportPropertiesFinishedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new RemoveReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new OpenReportSelectorEventHandler(eventBus));
            eventBus.RegisterEventHandler(new UpdateReportListEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ImportReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ImportedReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ExportReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new CreateSampleReportEventHandler(eventBus));
        }
    }
}
