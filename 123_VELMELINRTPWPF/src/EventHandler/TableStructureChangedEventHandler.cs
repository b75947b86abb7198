/*
 * Rebuilds or reattaches a table tab's view after its structure changes, with a loading window
 * shown first. When regeneration is required, the sheet panel moves into a new TableView and the
 * headers and data grid are generated again. Otherwise the existing view is set back as the tab
 * content and the panel is re-added to it. Both paths then publish a DisplayCellEvent whose one
 * callback runs the event's own finish handlers. Those handlers therefore fire only when that
 * callback is invoked, not directly here.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace VELMELIN.RTP.WPF.EventHandler
{
    public class TableStructureChangedEventHandler : EventHandlerBase, IEventHandler<TableStructureChangedEvent>
    {
        public TableStructureChangedEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(TableStructureChangedEvent _event)
        {
            LoadingWindowHelper.DisplayLoadingWindow(_event, new ServiceLocatorHelper().MessageProvider.GetMessageStructure("TableStructureChangedEventHandler").Message);
            if (_event.TableViewGenerationRequired)
            {
                // The sheet panel is detached from its old Grid first because a WPF element can
                // have only one parent; it is then added to the new view's grid.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    //wipe old sheet
                    ((_event.ControlManager.SheetPanel.Parent as Grid)).Children.Remove(_event.ControlManager.SheetPanel);

                    //generate new table view, we need to preserve warning tooltip from old table view
                    TableView newTable = null;
                    if (_event.ControlManager.TableView != null)
                    {
                        // Passing the old view's DataContext carries it over to the replacement
                        // view.
                        newTable = new TableView(_event.ControlManager.TabName,_event.ControlManager.TableView.DataContext);
                    }
                    else
                    {
                        newTable = new TableView(_event.ControlManager.TabName);
                    }
                    (newTable.TableViewGrid).Children.Add(_event.ControlManager.SheetPanel);
                    // The tooltip is read from the old view before TableView is reassigned; with
                    // no old view, the null-conditional gives null, so the new icon gets no
                    // tooltip.
                    var warningIconOldTooltip = _event.ControlManager.TableView?.warningIcon.ToolTip;
                    newTable.warningIcon.ToolTip = warningIconOldTooltip;
                    
                    _event.ControlManager.TableView = newTable;

                    //and generate new headers etc
                    new TableBuildingCommon().GenerateTableHeadersAndDataGrid(eventBus, _event.TableManager, _event.ControlManager);

                });
            }
            else
            {
                // Here the existing TableView is reused: it becomes the tab content again, and the
                // panel is removed and re-added to that view's grid.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    //recycle old options - set content back into new tab
                    _event.ControlManager.Tab.Content = _event.ControlManager.TableView;

                    //...but wipe old sheet
                    (_event.ControlManager.SheetPanel.Parent as Grid).Children.Remove(_event.ControlManager.SheetPanel);

                    //and stick new one inside grid
                    _event.ControlManager.TableView.TableViewGrid.Children.Add(_event.ControlManager.SheetPanel);

                    // This branch re-enables the data grid itself because no header or grid
                    // generation runs here.
                    _event.ControlManager.TableDataGrid.IsEnabled = true;

                });
            }

            //display beginning of table so that cell 0 0 is selected by default, this then handles table updated caused by cell property change
            eventBus.PublishEvent(new DisplayCellEvent(_event.TableManager, _event.ControlManager, new System.Collections.Generic.List<OnFinishEventCallback>() { new OnFinishEventCallback((t, c) => InvokeAfterHandlers(_event)) }));
        }

        /// <summary>
        /// Runs each finish handler from the original event with its table and control managers, in
        /// list order; it is called only through the DisplayCellEvent callback.
        /// </summary>
        private void InvokeAfterHandlers(TableStructureChangedEvent _event)
        {
            foreach (var handler in _event.OnFinishEventHandlers)
            {
                handler.Invoke(_event.TableManager, _event.ControlManager);
            }
        }
    }
}
