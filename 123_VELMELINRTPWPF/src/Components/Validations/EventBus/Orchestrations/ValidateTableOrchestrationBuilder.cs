/*
 * Builds an event-bus orchestration that shows a loading window while the current table is
 * validated. The constructor keeps the table manager, control manager, bus and docking manager.
 * Both Build overloads end in the second one, which creates a new orchestration on that bus
 * holding three events numbered 1 to 3: open the loading window with the text looked up under
 * "ValidatingCurrentTable", run ValidateTableEvent with the kept managers, then close the loading
 * window.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.OrchestrationBuilder;
using Xceed.Wpf.AvalonDock;

namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Orchestrations
{
    public class ValidateTableOrchestrationBuilder : IOrchestrationBuilder
    {
        private ITableManager tableManager;
        private IControlManager controlManager;
        private IEventBus eventBus;
        private DockingManager dockingManager;
        
        public ValidateTableOrchestrationBuilder(ITableManager tableManager, IControlManager controlManager, IEventBus eventBus, DockingManager dockingManager)
        {
            this.tableManager = tableManager;
            this.controlManager = controlManager;
            this.eventBus = eventBus;
            this.dockingManager = dockingManager;
        }

        public IOrchestration Build()
        {
            return Build(eventBus.CreateOrchestration());
        }

        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            var openLoadingWindowEvent = new LoadingWindowOpenEvent(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("ValidatingCurrentTable").Message);
            var validateTableEvent = new ValidateTableEvent(tableManager, controlManager, dockingManager);
            var closeLoadingWindow = new LoadingWindowCloseEvent(true);

            // A new orchestration is made on every call, and the three events above are created
            // fresh for it, so no event object is shared between builds.
            var orchestration = eventBus.CreateOrchestration();
            orchestration.AddEvent(1, openLoadingWindowEvent);
            orchestration.AddEvent(2, validateTableEvent);
            orchestration.AddEvent(3, closeLoadingWindow);

            return orchestration;
        }
    }
}
