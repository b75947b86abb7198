/*
 * Registers the validation results grid view model in the locator, then the four validation
 * handlers on the bus, each given the bus.
 */
using GalaSoft.MvvmLight.Ioc;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterValidationsEventHandlers(IEventBus eventBus)
        {
            // The results grid's view model, which these handlers update.
            SimpleIoc.Default.Register<ValidationResultsDataGridViewModel>();

            // Validating a whole report and validating a single table are separate handlers,
            // alongside exporting the results and updating them.
            eventBus.RegisterEventHandler(new ValidateReportEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ExportValidationResultsEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ValidateTableEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ValidationResultsUpdateEventHandler(eventBus));
        }
    }
}
