/*
 * Carries a file-type filter and an aborter to the open-file handler. The handler writes the
 * chosen path into EventOutput, or aborts the orchestration when the dialog is not confirmed.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events.Outputs;

namespace VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events;

public class OpenFileDialogEvent : IOrchestrationEvent
{
    public OpenFileDialogEvent(string filter, IOrchestrationAborter orchestrationAborter)
    {
        Filter = filter;
        OrchestrationAborter = orchestrationAborter;
        EventOutput = new FilePathEventOutput();
    }

    public bool IgnoreAbort => false;

    public string Filter { get; }
    public IOrchestrationAborter OrchestrationAborter { get; }
    public FilePathEventOutput EventOutput { get; }
}
