/*
 * Mutable holder for a path that one orchestration step fills in and later steps read.
 */
namespace VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events.Outputs;

public class FilePathEventOutput
{
    public string FilePath { get; set; }
}
