/*
 * Shows a Windows Forms save dialog on the UI dispatcher using the event's filter and waits for it
 * to close. On OK the chosen file name goes into the event's Output; any other result calls Abort
 * on the event's aborter.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events;
using GalaSoft.MvvmLight.Threading;
using System.Windows.Forms;

namespace VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Handlers;

public class SaveFileDialogEventHandler : EventHandlerBase, IEventHandler<SaveFileDialogEvent>
{
    public SaveFileDialogEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(SaveFileDialogEvent _event)
    {
        DispatcherHelper.UIDispatcher.Invoke(() =>
        {
            // AddExtension makes the dialog append the filter's default extension when the typed
            // name has none.
            SaveFileDialog dialog = new()
            {
                AddExtension = true,
                Filter = _event.Filter
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _event.Output.FilePath = dialog.FileName;
            }
            else
            {
                _event.OrchestrationAborter.Abort();
            }
        });
    }
}
