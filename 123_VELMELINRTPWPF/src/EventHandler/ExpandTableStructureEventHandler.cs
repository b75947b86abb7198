/*
 * Adds one row or column to an open table and rebuilds its view. The handler checks the context
 * data, extends the table structure, gives the new element its DDS, remaps the cells, and clears
 * grid row 1 of the table view on the UI thread. It then regenerates the headers and data grid.
 * Finally it publishes a structure-changed event, whose callback scrolls to the new element, and
 * then a data-changed event keyed by the table. If the check fails, only a message box is shown.
 */
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.EventHandler;

public class ExpandTableStructureEventHandler : EventHandlerBase, IEventHandler<ExpandTableStructureEvent>
{
    public ExpandTableStructureEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(ExpandTableStructureEvent _event)
    {
        var tableManager = _event.TableManager;
        var orientation = _event.Orientation;
        // A non-context table passes the first test, while a context table also needs a sheet
        // context helper. In both cases every context in the structure must be filled.
        if ((!tableManager.IsContextTable || tableManager.SheetContextHelper != null) &&
            tableManager.TableStructure.AllContextFilled())
        {
            var controller = new OpenTableController();
            if (_event.Orientation == HeaderOrientation.ROWS)
            {
                controller.AddRow(tableManager.TableStructure);
            }
            else
            {
                controller.AddColumn(tableManager.TableStructure);
            }

            var tableExpansionHelper = new TableExpansionHelper();
            // This must follow AddRow/AddColumn so that the "last element added" is the one just
            // created.
            tableExpansionHelper.SetDDSForLastElementAdded(tableManager, orientation);

            var mapper = new CellMapper();
            // The cells are remapped because the structure has just gained a row or column that
            // the old mapping lacks.
            tableManager.Cells = mapper.MapCells(tableManager.TableStructure, tableManager.DDSStructure);

            var holderControl = _event.ControlManager.TableView;

            // Matches are collected first and removed in a second loop, because removing children
            // while enumerating the same collection would change it mid-loop.
            var uiToRemove = new List<UIElement>();
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (var child in holderControl.TableViewGrid.Children)
                {
                    if (Grid.GetRow(child as UIElement) == 1)
                    {
                        uiToRemove.Add(child as UIElement);
                    }
                }

                foreach (var ui in uiToRemove)
                {
                    holderControl.TableViewGrid.Children.Remove(ui);
                }
            });

            var common = new TableBuildingCommon();
            common.GenerateTableHeadersAndDataGrid(eventBus, _event.TableManager, _event.ControlManager);

            // The scroll is not done here but handed over as an on-finish callback inside the
            // event, with generation of the table view switched off.
            eventBus.PublishEvent(new TableStructureChangedEvent(
                tableViewGenerationRequired: false,
                _event.TableManager,
                _event.ControlManager,
                new List<OnFinishEventCallback>
                {
                    (ITableManager t, IControlManager c) => { ScrollDataGrid(_event.Orientation, _event.ControlManager); }
                }));

            eventBus.PublishEvent(new TableDataChangedEvent(_event.TableManager.Key));
        }
        else
        {
            var helper = new ServiceLocatorHelper();
            var messageStructure =
                helper.MessageProvider.GetMessageStructure("NotAllContextDataFilled_NoTable");
            var customMessageBox = new CustomMessageBox(messageStructure);
            customMessageBox.Show();
        }
    }

    private void ScrollDataGrid(HeaderOrientation orientation, IControlManager controlManager)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var scrollViewer = new VisualTreeHelpers().FindVisualChild<System.Windows.Controls.ScrollViewer>(
                controlManager.TableDataGrid);
            // Rows go to the bottom and columns to the right end, where the element just added
            // lies.
            if (orientation == HeaderOrientation.ROWS)
            {
                scrollViewer.ScrollToBottom();
                return;
            }

            scrollViewer.ScrollToRightEnd();
        });
    }
}
