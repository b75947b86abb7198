using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterValidationsEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new ValidateReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ExportValidationResultsEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ValidateTableEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ValidationResultsUpdateEventHandler(eventBus));
        }
    }
}
