/*
 * Orchestration event with no data; its IgnoreAbort flag is always true.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.Event;

public class UpdateCommandButtonsCanExecuteEvent : IOrchestrationEvent
{
    public bool IgnoreAbort => true;
}
