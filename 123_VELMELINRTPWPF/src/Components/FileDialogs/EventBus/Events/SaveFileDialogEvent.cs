/*
 * Request for the save-file handler. The filter limits the file types offered, and the handler
 * writes the chosen file name into Output or calls Abort on the aborter if the user cancels.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events.Outputs;

namespace VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events;

public class SaveFileDialogEvent : IOrchestrationEvent
{
    public bool IgnoreAbort => false;

    public string Filter { get; }
    public IOrchestrationAborter OrchestrationAborter { get; }
    public FilePathEventOutput Output { get; }

    public SaveFileDialogEvent(string filter, IOrchestrationAborter orchestrationAborter)
    {
        Filter = filter;
        OrchestrationAborter = orchestrationAborter;
        Output = new FilePathEventOutput();
    }
}
