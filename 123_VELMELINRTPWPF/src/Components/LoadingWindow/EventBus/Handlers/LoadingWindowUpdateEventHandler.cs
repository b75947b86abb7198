/*
 * Handles the update event with the same DisplayLoadingWindow call as the open handler, so both
 * events send their message through one helper method.
 */
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;

namespace VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Handlers
{
    public class LoadingWindowUpdateEventHandler : IEventHandler<LoadingWindowUpdateEvent>
    {
        public void Handle(LoadingWindowUpdateEvent _event)
        {
            LoadingWindowHelper.DisplayLoadingWindow(_event.Message);
        }
    }
}
