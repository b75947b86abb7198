/*
 * Event pairing a control manager with a warning message string, both fixed at construction and
 * read-only.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Event;

public class UpdateWarningMessageEvent: IEvent
{
    public UpdateWarningMessageEvent(IControlManager controlManager, string message)
    {
        ControlManager = controlManager;
        Message = message;
    }

    public IControlManager ControlManager { get; }
    public string Message { get; }
}
