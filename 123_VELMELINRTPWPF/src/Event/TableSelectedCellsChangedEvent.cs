/*
 * Event carrying selected model cells together with the table and control managers, all set once
 * in the constructor and read-only.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Event;

public class TableSelectedCellsChangedEvent : IEvent
{
    public TableSelectedCellsChangedEvent(IEnumerable<IModelCell> selectedCells, ITableManager tableManager, IControlManager controlManager)
    {
        SelectedCells = selectedCells;
        TableManager = tableManager;
        ControlManager = controlManager;
    }

    /// <summary>
    /// The caller's sequence is stored as passed, so a lazy query is re-evaluated on each
    /// enumeration.
    /// </summary>
    public IEnumerable<IModelCell> SelectedCells { get; }
    public ITableManager TableManager { get; }
    public IControlManager ControlManager { get; }
}
