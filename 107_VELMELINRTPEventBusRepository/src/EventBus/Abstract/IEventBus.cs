/*
 * Contract for registering handlers, removing them by type, publishing events to them, and
 * creating step-ordered orchestrations that run events through the same bus.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;

namespace VELMELIN.RTP.EventBusRepository.EventBus.Abstract
{
    public interface IEventBus
    {
        bool RegisterEventHandler(IEventHandler eventHandler);

        bool UnregisterEventHandler<T>();

        bool PublishEvent<T>(T cmd) where T : IEvent;

        IOrchestration CreateOrchestration();
    }
}
