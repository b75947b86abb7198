/*
 * Event with no data, so only its type tells it apart.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class CreateNewReportStartEvent : IEvent
    {
        public CreateNewReportStartEvent()
        {
        }
    }
}
