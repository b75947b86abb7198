/*
 * Event carrying only a tab title string, set once in the constructor.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.Event;

public class TabClosingEvent : IEvent
{
    public string title { get; private set; }

    public TabClosingEvent(string title)
    {
        this.title = title;
    }
}
