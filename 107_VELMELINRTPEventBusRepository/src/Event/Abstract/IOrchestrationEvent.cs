/*
 * Orchestration event; IgnoreAbort set to true lets it still run in steps after an abort.
 */
namespace VELMELIN.RTP.EventBusRepository.Event.Abstract
{
    public interface IOrchestrationEvent : IEvent
    {
        bool IgnoreAbort { get;}
    }
}
