using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;

namespace VELMELIN.RTP.WPF.Components.Licensing.EventBus.Events
{
    /// <remarks>
    /// Do NOT forget to define orchestration for this event in the orchestrationBuilder
    /// </remarks>
    public class PackageSelectorCheckForOpenedContainersEvent : IEvent, IOrchestrationEvent
    {
        public IOrchestrationAborter OrchestrationAborter { get; }
        public bool IgnoreAbort => false;

        public PackageSelectorCheckForOpenedContainersEvent(IOrchestrationAborter orchestrationAborter)
        {
            OrchestrationAborter = orchestrationAborter;
        }
    }
}
