/*
 * Applies a set of filters to a table's rows and updates the table view model, showing a loading
 * window for the duration. Handle reads the TableViewModel from the control's DataContext on the
 * UI dispatcher and computes the filtered rows from the repository. It then either stores those
 * rows with paging reset to the first page or, when nothing matches, stops early.
 * ResetContextMenuValues is a separate static helper that rebuilds each column filter menu's list
 * from given rows while keeping earlier selections.
 */
using Autofac;
using VELMELIN.Particles.Licensing.LicenseFile;
using VELMELIN.RTP.DDS.Helpers;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.ViewStructure;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VELMELIN.RTP.WPF.EventHandler;

public class ApplyFilterEventHandler : EventHandlerBase, IEventHandler<ApplyFilterEvent>
{
    private readonly ServiceLocatorHelper _serviceLocatorHelper;

    public ApplyFilterEventHandler(IEventBus eventBus) : base(eventBus)
    {
        _serviceLocatorHelper = new ServiceLocatorHelper();
    }

    public void Handle(ApplyFilterEvent _event)
    {
        LoadingWindowHelper.DisplayLoadingWindow(_event, _serviceLocatorHelper.MessageProvider.GetMessageStructure("ApplyFilterEventHandler_Loading").Message);

        // Read on the dispatcher because the view belongs to the UI thread; it stays null if the
        // DataContext is not a TableViewModel, and the view model updates below are then skipped.
        TableViewModel tableViewModel = null;
        Application.Current.Dispatcher.Invoke(() =>
        {
            tableViewModel = _event.ControlManager.TableView.DataContext as TableViewModel;
        });
        
        if (_event.Filters.Any())
        {
            var filteredRows = new FilteringHelpers().GetFilteredRows(_event.Filters, _event.TableManager.CRTRepository.UnderlyingRepository);

            // With no matching rows the view model is left untouched, so the previous filter state
            // stays in effect.
            if (filteredRows.Any() == false)
            {
                LoadingWindowHelper.CloseLoadingWindow(_event);

                // The no-results message box appears only when no completion callbacks were
                // supplied; otherwise the callbacks are run instead.
                if(_event.OnFinishEventHandlers.Any() == false)
                    new CustomMessageBox(_serviceLocatorHelper.MessageProvider.GetMessageStructure("ApplyFilterEventHandler_NoResults")).Show();

                foreach (var onFinishEventHandler in _event.OnFinishEventHandlers)
                {
                    onFinishEventHandler(_event.TableManager, _event.ControlManager);
                }

                // Returns early because the loading window was already closed above.
                return;
            }

            if(tableViewModel != null)
            {
                tableViewModel.IsFilterApplied = true;
                tableViewModel.FiltersRows = filteredRows;
                // Paging restarts at the first page, since the previous page index may exceed the
                // filtered row count.
                tableViewModel.CurrentPage = TableViewModel.FIRST_PAGE;
            }
        }
        else
        {
            // An empty filter list clears the filter flag but leaves FiltersRows as it was.
            if(tableViewModel != null)
                tableViewModel.IsFilterApplied = false;
        }

        LoadingWindowHelper.CloseLoadingWindow(_event);
    }

    public static void ResetContextMenuValues(IControlManager controlManager, IEnumerable<IDDSRow> filteredRows)
    {
        foreach (var menu in controlManager.ContextMenus)
        {
            var code = menu.Key;
            var contextMenu = menu.Value;

            Application.Current.Dispatcher.Invoke(() =>
            {
                var visual = new VisualTreeHelpers();

                var contextMenuHelper = contextMenu.Tag as ContextMenuHelper;
                // The menu key is used as the column code, and the distinct values of that column
                // across the given rows become the new list entries.
                var results = filteredRows.Select(row => row[code]).Distinct();
                var items = new List<ListViewItem>();

                var listView = visual.FindVisualChild(contextMenu, "listView") as ListView;
                // Deferred query over the old items: it runs inside the loop, and ItemsSource is
                // replaced only after the loop, so each check still sees the previous selection.
                var selectedItems = listView.Items.Cast<ListViewItem>().Where(item => item.IsSelected);

                foreach (var value in results)
                {
                    var item = new ListViewItem();
                    item.SetBinding(ContentControl.ContentProperty, new Binding("DisplayValue"));
                    item.SetBinding(ListBoxItem.IsSelectedProperty, new Binding("IsSelected") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                    var filterItem = new FilterItem(value, contextMenuHelper.DataType, contextMenuHelper.MemberElements);
                    item.DataContext = filterItem;

                    // A value stays checked if an earlier item with the same value was selected,
                    // so rebuilding the list does not drop the user's choices.
                    if (selectedItems.Any(selected => (selected.DataContext as FilterItem).CrtValue == value))
                    {
                        filterItem.IsSelected = true;
                        item.IsSelected = true;
                    }

                    items.Add(item);
                }

                listView.ItemsSource = items;
                ((FilterSelector)visual.FindVisualChild(contextMenu, "filterSelector")).Tag = true;
            });
        }
    }
}
