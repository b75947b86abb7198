using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using Xceed.Wpf.AvalonDock;

namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Events
{
    /// <summary>
    /// Orchestration step that validates the whole report with this instance ID.
    /// </summary>
    public class ValidateReportEvent : IOrchestrationEvent
    {
        public ValidateReportEvent(int instanceID, DockingManager dockingManager)
        {
            InstanceID = instanceID;
            DockingManager = dockingManager;
        }

        public int InstanceID { get; }

        public DockingManager DockingManager { get; }

        public bool IgnoreAbort => false;
    }
}
