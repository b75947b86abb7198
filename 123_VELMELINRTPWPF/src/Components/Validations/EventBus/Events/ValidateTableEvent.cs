/*
 * An orchestration event carrying one open table's table manager and control manager, together
 * with the docking manager, so whatever handles it can reach the table, its controls and the
 * docked tabs. IgnoreAbort is always false for this event.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using Xceed.Wpf.AvalonDock;

namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Events
{
    /// <summary>
    /// Orchestration step that validates the rules of one open table of a report.
    /// </summary>
    public class ValidateTableEvent : IOrchestrationEvent
    {
        public ValidateTableEvent(ITableManager tableManager, IControlManager controlManager, DockingManager dockingManager)
        {
            TableManager = tableManager;
            ControlManager = controlManager;
            DockingManager = dockingManager;
        }

        public ITableManager TableManager { get; }

        public IControlManager ControlManager { get; }

        public DockingManager DockingManager { get; }

        public bool IgnoreAbort => false;
    }
}
