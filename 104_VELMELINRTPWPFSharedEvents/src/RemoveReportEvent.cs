/*
 * Event that carries an integer instance ID, which only the constructor sets because the setter is
 * private.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class RemoveReportEvent : IEvent
    {
        public RemoveReportEvent(int instanceID)
        {
            InstanceID = instanceID;
        }

        public int InstanceID { get; private set; }
    }
}
