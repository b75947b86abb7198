namespace VELMELIN.RTP.EventBusRepository.EventHandler.Abstract
{
    /// <summary>
    /// Lets the bus hold handlers of every event type in one list.
    /// </summary>
    public interface IEventHandler
    {
    }
}
