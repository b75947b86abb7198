/*
 * Builds an event-bus orchestration that shows a loading window while the report of one instance
 * is validated. Both Build overloads end in the second one. It creates a new orchestration on the
 * stored bus and adds three events numbered 1 to 3: open the loading window with the text looked
 * up under "ValidatingCurrentReport", validate the report for the stored instance ID and docking
 * manager, then close the loading window.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.OrchestrationBuilder;
using Xceed.Wpf.AvalonDock;

namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Orchestrations
{
    public class ValidateReportOrchestrationBuilder : IOrchestrationBuilder
    {
        private int instanceID;
        private DockingManager dockingManager;
        private IEventBus eventBus;

        public ValidateReportOrchestrationBuilder(int instanceID, DockingManager dockingManager, IEventBus eventBus)
        {
            this.instanceID = instanceID;
            this.dockingManager = dockingManager;
            this.eventBus = eventBus;
        }

        public IOrchestration Build()
        {
            return Build(eventBus.CreateOrchestration());
        }

        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            // The loading text is fetched from the service locator's message provider on every
            // call to Build.
            var openLoadingWindowEvent = new LoadingWindowOpenEvent(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("ValidatingCurrentReport").Message);
            var validateReportEvent = new ValidateReportEvent(instanceID, dockingManager);
            var closeLoadingWindow = new LoadingWindowCloseEvent(true);

            var orchestration = eventBus.CreateOrchestration();
            orchestration.AddEvent(1, openLoadingWindowEvent);
            orchestration.AddEvent(2, validateReportEvent);
            orchestration.AddEvent(3, closeLoadingWindow);

            return orchestration;
        }
    }
}
