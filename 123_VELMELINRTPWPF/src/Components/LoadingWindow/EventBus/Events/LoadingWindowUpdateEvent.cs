/*
 * Orchestration event carrying a new status message for the loading window; like the open event,
 * it does not ignore an abort.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events
{
    public class LoadingWindowUpdateEvent : IOrchestrationEvent
    {
        public LoadingWindowUpdateEvent(string message)
        {
            Message = message;
        }

        public bool IgnoreAbort => false;
        public string Message { get; private set; }
    }
}
