/*
 * An error-path event that carries the opened databases. Its IgnoreAbort is true, where the other
 * step events here return false.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
    public class LoadDatabaseErrorEvent : IOrchestrationEvent
    {
        public LoadDatabaseErrorEvent(DatabaseOutput databaseInput)
        {
            DatabaseInput = databaseInput;
        }

        public DatabaseOutput DatabaseInput { get; }

        public bool IgnoreAbort => true;
    }
}
