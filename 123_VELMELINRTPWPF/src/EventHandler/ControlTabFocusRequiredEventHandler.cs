/*
 * Brings a control's tab to the front by marking it active and selected. The change runs on the UI
 * thread, and is queued there when the call comes from another thread.
 */
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Event;
using GalaSoft.MvvmLight.Threading;

namespace VELMELIN.RTP.WPF.EventHandler;

/// <summary>
/// Handler for ControlTabFocusRequiredEvent.
/// </summary>
public class ControlTabFocusRequiredEventHandler : IEventHandler<ControlTabFocusRequiredEvent>
{
    /// <inheritdoc/>
    public void Handle(ControlTabFocusRequiredEvent _event)
    {
        DispatcherHelper.CheckBeginInvokeOnUI(() =>
        {
            _event.control.IsActive = true;
            _event.control.IsSelected = true;
        });
    }
}
