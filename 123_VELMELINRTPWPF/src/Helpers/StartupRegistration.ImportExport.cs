/*
 * Registers the report import and export handlers, each given the bus. They come from the
 * ReportManagement namespace but are registered as a group of their own.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterImportExportEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new ImportReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ImportedReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ExportReportEventHandler(eventBus));
        }
    }
}
