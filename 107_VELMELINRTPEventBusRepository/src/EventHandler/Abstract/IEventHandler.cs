/*
 * Typed handler contract; EventBus calls Handle for events whose type matches T.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using System;

namespace VELMELIN.RTP.EventBusRepository.EventHandler.Abstract
{
    public interface IEventHandler<T> : IEventHandler where T : IEvent
    {
        void Handle(T _event);
    }
}
