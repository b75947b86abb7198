/*
 * Shows a Windows Forms folder browser on the UI dispatcher and blocks until the user closes it. A
 * confirmed choice stores the selected folder path in the event's Output. Cancelling or closing
 * the dialog in any other way calls Abort on the event's aborter.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events;
using GalaSoft.MvvmLight.Threading;
using System.Windows.Forms;

namespace VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Handlers
{
    public class OpenFolderBrowserDialogEventHandler : EventHandlerBase, IEventHandler<OpenFolderBrowserDialogEvent>
    {
        public OpenFolderBrowserDialogEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(OpenFolderBrowserDialogEvent _event)
        {
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();

                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    _event.Output.FilePath = fbd.SelectedPath;
                }
                else
                {
                    _event.OrchestrationAborter.Abort();
                }
            });
        }
    }
}
