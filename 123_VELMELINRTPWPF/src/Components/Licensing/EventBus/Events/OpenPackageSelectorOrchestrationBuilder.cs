/*
 * Builds the orchestration that switches the active package: a confirmation check, then the steps
 * of UnloadCurrentContainerOrchestrationBuilder, then opening the package selector window. Each
 * event is placed one step past the orchestration's current HighestUsedStep, so the whole sequence
 * can be appended after steps that already exist.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.OrchestrationBuilder;

namespace VELMELIN.RTP.WPF.Components.Licensing.EventBus.Events
{
    public class OpenPackageSelectorOrchestrationBuilder : IOrchestrationBuilder
    {
        private readonly IEventBus _eventBus;

        public OpenPackageSelectorOrchestrationBuilder(IEventBus eventBus)
        {
            _eventBus = eventBus;
        }

        public IOrchestration Build()
        {
            return Build(_eventBus.CreateOrchestration());
        }

        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            // The check runs first and receives the orchestration's aborter, so declining it stops
            // the run before the container is unloaded.
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new PackageSelectorCheckForOpenedContainersEvent(orchestrationToAppend.GetAborter()));
            orchestrationToAppend = new UnloadCurrentContainerOrchestrationBuilder(_eventBus).Build(orchestrationToAppend);
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new OpenPackageSelectorWindowEvent(false));
            return orchestrationToAppend;
        }
    }
}
