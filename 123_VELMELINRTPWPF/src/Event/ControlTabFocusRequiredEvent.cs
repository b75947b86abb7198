/*
 * Event payload carrying one AvalonDock LayoutDocument, assigned once in the constructor because
 * its setter is private.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.Event
{
    public class ControlTabFocusRequiredEvent : IEvent
    {
        public LayoutDocument control { get; private set; }

        public ControlTabFocusRequiredEvent(LayoutDocument control)
        {
            this.control = control;
        }
    }
}
