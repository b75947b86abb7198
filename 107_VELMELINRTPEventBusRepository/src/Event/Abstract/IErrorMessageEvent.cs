/*
 * Event carrying a message that EventBus copies into the ErrorEvent it raises when handling fails.
 */
namespace VELMELIN.RTP.EventBusRepository.Event.Abstract
{
    public interface IErrorMessageEvent : IEvent
    {
        string ErrorMessage { get; }
    }
}
