/*
 * Empty base class that events may derive from; it holds no state.
 */
namespace VELMELIN.RTP.EventBusRepository.Event.Abstract
{
    public class EventBase
    {
        public EventBase()
        {

        }
    }
}
