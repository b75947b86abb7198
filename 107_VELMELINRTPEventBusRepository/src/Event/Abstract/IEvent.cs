namespace VELMELIN.RTP.EventBusRepository.Event.Abstract
{
    /// <summary>
    /// Marks anything that can be published on the event bus.
    /// </summary>
    public interface IEvent
    {
    }
}
