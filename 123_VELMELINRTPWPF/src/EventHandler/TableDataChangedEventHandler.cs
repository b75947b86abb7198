/*
 * Marks a table tab as having unsaved changes by appending an asterisk to its title. The tab is
 * found on the main window's docking manager by table key, and the work runs on the UI thread.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Views;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.EventHandler
{
    public class TableDataChangedEventHandler : EventHandlerBase, IEventHandler<TableDataChangedEvent>
    {
        public TableDataChangedEventHandler(IEventBus eventBus) : base(eventBus)
        {

        }

        public void Handle(TableDataChangedEvent _event)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ExtendedLayoutDocument tab = ((((Application.Current.MainWindow) as MainWindow).dockingManager).GetTabOrFloatingWindowByName(_event.tableKey));
                // The last-character check stops repeated data changes from stacking asterisks:
                // "R1: T" becomes "R1: T*", and "R1: T*" stays as it is.
                if (tab != null && (tab.Title.Last() != '*'))
                {
                    tab.Title = tab.Title + "*";
                }
            });
        }

    }
}
