/*
 * Base for handlers that keeps the bus they were built with, so they can publish further events.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using System;

namespace VELMELIN.RTP.EventBusRepository.EventHandler.Abstract
{
    public class EventHandlerBase
    {
        protected IEventBus eventBus { get; set; }

        public EventHandlerBase(IEventBus eventBus)
        {
            this.eventBus = eventBus;
        }
    }
}
