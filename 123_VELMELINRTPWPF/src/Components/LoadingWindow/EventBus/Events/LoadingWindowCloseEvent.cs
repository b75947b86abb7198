/*
 * Orchestration event asking for the loading window to close; it carries whether the main window
 * should be enabled again, true by default.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events
{
    public class LoadingWindowCloseEvent : IOrchestrationEvent
    {
        public LoadingWindowCloseEvent(bool enableMainWindow = true)
        {
            EnableMainWindow = enableMainWindow;
        }

        public bool EnableMainWindow { get; }

        // always close LoadingWindow after an exception
        public bool IgnoreAbort => true;
    }
}
