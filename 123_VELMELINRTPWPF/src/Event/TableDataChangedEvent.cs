/*
 * Event carrying only a table key string, set once in the constructor.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.Event;

public class TableDataChangedEvent : IEvent
{
    public string tableKey { get; private set; }

    public TableDataChangedEvent(string tableKey)
    {
        this.tableKey = tableKey;
    }
}
