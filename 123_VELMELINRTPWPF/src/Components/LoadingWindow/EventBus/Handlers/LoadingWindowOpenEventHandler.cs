/*
 * Handles the open event by passing its message to LoadingWindowHelper.DisplayLoadingWindow, the
 * same call the update handler makes. The event bus given to the constructor is only handed on to
 * EventHandlerBase.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;

namespace VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Handlers
{
    public class LoadingWindowOpenEventHandler : EventHandlerBase, IEventHandler<LoadingWindowOpenEvent>
    {
        public LoadingWindowOpenEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(LoadingWindowOpenEvent _event)
        {
            LoadingWindowHelper.DisplayLoadingWindow(_event.Message);
        }
    }
}
