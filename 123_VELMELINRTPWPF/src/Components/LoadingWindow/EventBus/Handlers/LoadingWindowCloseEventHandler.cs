/*
 * Handles LoadingWindowCloseEvent by closing the loading window through LoadingWindowHelper and
 * passing on the event's EnableMainWindow flag.
 */
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;

namespace VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Handlers
{
    public class LoadingWindowCloseEventHandler : IEventHandler<LoadingWindowCloseEvent>
    {
        public void Handle(LoadingWindowCloseEvent _event)
        {
            LoadingWindowHelper.CloseLoadingWindow(_event.EnableMainWindow);
        }
    }
}
