/*
 * Requests a folder picker. The handler stores the chosen folder in Output.FilePath, or calls
 * Abort on the supplied aborter when the dialog is cancelled, so later steps can read the folder
 * from Output.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events.Outputs;

namespace VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events;

public class OpenFolderBrowserDialogEvent : IOrchestrationEvent
{
    public bool IgnoreAbort => false;

    public IOrchestrationAborter OrchestrationAborter { get; }
    public FilePathEventOutput Output { get;set; }

    public OpenFolderBrowserDialogEvent(IOrchestrationAborter orchestrationAborter)
    {
        OrchestrationAborter = orchestrationAborter;
        Output = new FilePathEventOutput();
    }
}
