using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        /// <summary>
        /// The report steps that reach the report selector, the open tables and the validation
        /// results.
        /// </summary>
        static partial void RegisterReportListEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new RemoveReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new OpenReportSelectorEventHandler(eventBus));
            eventBus.RegisterEventHandler(new UpdateReportListEventHandler(eventBus));
        }
    }
}
