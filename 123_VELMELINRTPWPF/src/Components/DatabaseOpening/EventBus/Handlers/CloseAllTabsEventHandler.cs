/*
 * Closes every table tab on the UI thread. Before closing each tab, it publishes a TabClosingEvent
 * carrying that tab's table manager key, so subscribers get the key while the tab still exists.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using System.Windows;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class CloseAllTabsEventHandler : EventHandlerBase, IEventHandler<CloseAllTabsEvent>
    {
        public CloseAllTabsEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(CloseAllTabsEvent _event)
        {
            // Invoke blocks until the UI thread has run the lambda. Any later orchestration step
            // therefore sees the tabs already closed.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var tableTabs = new AvalonDockTableTabHelper().GetTableTabs();

                foreach (var tableTab in tableTabs)
                {
                    eventBus.PublishEvent(new TabClosingEvent(tableTab.TableManager.Key));
                    tableTab.Close();
                }
            });
        }
    }
}
