/*
 * Event carrying the table and control managers, a flag telling handlers whether the table view
 * must be regenerated, and optional completion callbacks.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Event;

public class TableStructureChangedEvent : IEvent
{
    public TableStructureChangedEvent(
        bool tableViewGenerationRequired,
        ITableManager tableManager,
        IControlManager controlManager,
        IEnumerable<OnFinishEventCallback> onFinishEventHandlers = null)
    {
        TableManager = tableManager;
        ControlManager = controlManager;
        TableViewGenerationRequired = tableViewGenerationRequired;
        // Defaulting null to an empty list lets callers omit callbacks, as the build-finished
        // handler does, while handlers still enumerate safely.
        OnFinishEventHandlers = onFinishEventHandlers ?? new List<OnFinishEventCallback>();
    }

    public bool TableViewGenerationRequired { get; }
    public ITableManager TableManager { get; }
    public IControlManager ControlManager { get; }
    public IEnumerable<OnFinishEventCallback> OnFinishEventHandlers { get; }
}
