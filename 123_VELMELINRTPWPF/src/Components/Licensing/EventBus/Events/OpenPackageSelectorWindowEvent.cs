using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.Components.Licensing.EventBus.Events
{
    /// <remarks>
    /// Do NOT forget to define orchestration for this event in the orchestrationBuilder
    /// </remarks>
    public class OpenPackageSelectorWindowEvent : IEvent, IOrchestrationEvent
    {
        public bool RefreshOnline;

        public OpenPackageSelectorWindowEvent(bool refreshOnline)
        {
            RefreshOnline = refreshOnline;
        }

        public bool IgnoreAbort => false;
    }
}
