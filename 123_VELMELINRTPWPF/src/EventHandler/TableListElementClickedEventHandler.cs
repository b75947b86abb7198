/*
 * Opens or focuses the tab for a table clicked in a report's table list. The tab name is built as
 * "<instance id>: <concept code>" and looked up on the main window's docking manager on the UI
 * thread. An existing tab gets a focus request queued. Otherwise a flag is cleared, and a second
 * UI-thread call publishes a build event for that table and report instance.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using VELMELIN.RTP.WPF.Views;
using GalaSoft.MvvmLight.Threading;
using System.Windows;

namespace VELMELIN.RTP.WPF.EventHandler
{
    public class TableListElementClickedEventHandler : EventHandlerBase, IEventHandler<TableListElementClickedEvent>
    {

        public TableListElementClickedEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(TableListElementClickedEvent _event)
        {
            // Starts true and is cleared only inside the first dispatcher call; because Invoke is
            // synchronous, the check below sees its final value.
            bool tabAlreadyExist = true;
            string tabName = $"{_event.Report.InstanceID}: {_event.Table.Code.ConceptCode}";

            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (Application.Current.MainWindow) as MainWindow;

                ExtendedLayoutDocument tab = ((mainWindow.dockingManager).GetTabOrFloatingWindowByName(tabName));

                if (tab != null)
                {
                    //Tab is open, use File Active Tab event to focus...
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        // BeginInvoke queues the focus request to run after the current dispatcher
                        // call returns, instead of publishing from inside it.
                        eventBus.PublishEvent(new ControlTabFocusRequiredEvent(tab));
                    });
                }
                else
                {
                    tabAlreadyExist = false;
                }

            });

            if (tabAlreadyExist == false)
            {
                //Tab is not open, open new tab and display chosen table
                DispatcherHelper.UIDispatcher.Invoke(() =>
                {
                    eventBus.PublishEvent(new BuildTableControlStartEvent(new Code(_event.Table.Code), _event.Report.InstanceID, null, null));
                });
            }
        }
    }
}
