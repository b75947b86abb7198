/*
 * Handles open-file requests by showing a Windows Forms open dialog synchronously on the UI
 * dispatcher, so the handling thread waits for the user. Confirming writes the file name into the
 * event output. Any other result aborts the orchestration, but only when an aborter was supplied.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events;
using GalaSoft.MvvmLight.Threading;
using System.Windows.Forms;

namespace VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Handlers;

public class OpenFileDialogEventHandler : EventHandlerBase, IEventHandler<OpenFileDialogEvent>
{
    public OpenFileDialogEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(OpenFileDialogEvent _event)
    {
        // Invoke blocks until the dialog closes, so the path or the abort is settled before Handle
        // returns.
        DispatcherHelper.UIDispatcher.Invoke(() =>
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.AddExtension = true;
            ofd.Filter = _event.Filter;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                _event.EventOutput.FilePath = ofd.FileName;
            }
            else
            {
                _event.OrchestrationAborter?.Abort();
            }
        });
    }
}
