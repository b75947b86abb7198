/*
 * Orchestration event carrying the message shown with the loading window; unlike the close event
 * it does not ignore an abort.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events
{
    public class LoadingWindowOpenEvent : IOrchestrationEvent
    {
        public LoadingWindowOpenEvent(string message)
        {
            Message = message;
        }

        public bool IgnoreAbort => false;
        public string Message { get; private set; }
    }
}
