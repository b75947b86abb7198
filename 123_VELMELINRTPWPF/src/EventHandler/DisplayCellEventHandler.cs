/*
 * Turns a table manager's cells into the row objects shown in its data grid. Cells are first
 * grouped by the primary-key IDs of each row header; closed tables and fully shaded tables stay
 * one group. Each group is then split by the ordered leaf closed row header IDs, and each part is
 * wrapped in a CellDynamicObject as one grid row. The rows become the grid's ItemsSource on the UI
 * thread, after which the on-finish callbacks run and the loading window closes.
 */
using System.Collections;
using System.Dynamic;
using System.Windows;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.CellDynamicObject;

namespace VELMELIN.RTP.WPF.EventHandler;

/// <summary>
/// Handler for DisplayCellEvent.
/// </summary>
public class DisplayCellEventHandler : EventHandlerBase, IEventHandler<DisplayCellEvent>
{
    private AddressHelper addressHelper;

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayCellEventHandler"/> class.
    /// </summary>
    /// <param name="eventBus">Event bus.</param>
    public DisplayCellEventHandler(IEventBus eventBus) : base(eventBus)
    {
        this.addressHelper = new AddressHelper();
    }

    /// <inheritdoc/>
    public void Handle(DisplayCellEvent _event)
    {
        Helpers.LoadingWindowHelper.LoadingWindowHelper.DisplayLoadingWindow(_event, new ServiceLocatorHelper().MessageProvider.GetMessageStructure("DisplayCellEventHandler").Message);
        var cellsInRows = new List<DynamicObject>();

        var splittedByPkId = this.SplitByPkId(_event.TableManager.Cells, _event.TableManager.TableStructure);
        var orderedClosedRowHeaderIds = this.GetOrderedLeafClosedRowHeaderIDs(_event.TableManager.TableStructure);
        cellsInRows = this.SplitByClosedHeaders(splittedByPkId, orderedClosedRowHeaderIds);

        // Invoke blocks until the rows are assigned. Without a TableDataGrid the rows are dropped,
        // but the callbacks still run.
        Application.Current.Dispatcher.Invoke(() =>
        {
            if (_event.ControlManager.TableDataGrid != null)
            {
                _event.ControlManager.TableDataGrid.ItemsSource = cellsInRows;
            }
        });

        foreach (OnFinishEventCallback eventMethod in _event.OnFinishEventHandlers)
        {
            eventMethod(_event.TableManager, _event.ControlManager);
        }

        Helpers.LoadingWindowHelper.LoadingWindowHelper.CloseLoadingWindow(_event);
    }

    /// <summary>
    /// Each group yields one row per closed header ID, in order. A group whose cells carry IDs 7
    /// and 9 becomes two rows: the cells addressed by 7, then those addressed by 9. Every listed ID
    /// must occur in each group, or the dictionary indexer throws.
    /// </summary>
    private List<DynamicObject> SplitByClosedHeaders(List<IEnumerable<ICell>> splittedByPkId, IEnumerable<int> orderedClosedRowHeaderIds)
    {
        var cellsInRows = new List<DynamicObject>();
        foreach (IEnumerable<ICell> cellGroup in splittedByPkId)
        {
            var mapping = this.GetDatabaseIDCellMapping(cellGroup);

            if (orderedClosedRowHeaderIds.Any())
            {
                foreach (int databaseId in orderedClosedRowHeaderIds)
                {
                    var splittedAccordingToClosedRowHeaders = mapping[databaseId];
                    cellsInRows.Add(new CellDynamicObject(splittedAccordingToClosedRowHeaders));
                }
            }
            else
            {
                // Without closed row headers the whole group forms a single row.
                cellsInRows.Add(new CellDynamicObject(cellGroup));
            }
        }

        return cellsInRows;
    }

    /// <summary>
    /// Indexes cells by every DatabaseID in their address, so a cell addressed by IDs 3 and 5 lands
    /// in both sets. The HashSet keeps a cell once per ID.
    /// </summary>
    private IReadOnlyDictionary<int, IEnumerable<ICell>> GetDatabaseIDCellMapping(IEnumerable<ICell> cells)
    {
        var dict = new Dictionary<int, IEnumerable<ICell>>();
        foreach (var cell in cells)
        {
            foreach (var element in cell.address)
            {
                if (dict.ContainsKey(element.DatabaseID))
                {
                    (dict[element.DatabaseID] as HashSet<ICell>)!.Add(cell);
                }
                else
                {
                    dict.Add(element.DatabaseID, new HashSet<ICell>
                        {
                            cell,
                        });
                }
            }
        }

        return dict;
    }

    /// <summary>
    /// Otherwise there is one group per row header, holding the cells whose only PK_ID is among
    /// that header's IDs. Each filter is lazy and runs when the group is enumerated, and
    /// PK_ID.Single() throws for a cell without exactly one ID.
    /// </summary>
    private List<IEnumerable<ICell>> SplitByPkId(IEnumerable<ICell> cells, ITableStructure tableStructure)
    {
        var splittedCellCollection = new List<IEnumerable<ICell>>();
        var firstRow = tableStructure.Rows.First();
        if (firstRow is IClosedHeaderElement || cells.All(c => c.isShaded))
        {
            splittedCellCollection.Add(cells);
        }
        else
        {
            foreach (var row in tableStructure.Rows)
            {
                var ids = this.GetContextElementIDs(row);
                var splitted = cells.Where(c => ids.Contains(c.PK_ID.Single()));
                splittedCellCollection.Add(splitted);
            }
        }

        return splittedCellCollection;
    }

    /// <summary>
    /// Any header that is not open is cast to the semi-open type; for other types the cast gives
    /// null.
    /// </summary>
    private IEnumerable<int> GetContextElementIDs(IHeaderElement element)
        => element is IOpenHeaderElement openRow ? openRow.PK_ID : (element as ISemiOpenHeaderElement).PK_ID;

    /// <summary>
    /// Closed row headers are walked in full; otherwise only the subtree of the first row header is
    /// searched.
    /// </summary>
    private IEnumerable<int> GetOrderedLeafClosedRowHeaderIDs(ITableStructure tableStructure)
    {
        var firstRow = tableStructure.Rows.First();
        return firstRow is IClosedHeaderElement ? this.GetOrderedLeafClosedHeaderIDs(tableStructure.Rows) : this.GetOrderedLeafClosedHeaderIDs(new List<IHeaderElement> { tableStructure.Rows.First() });
    }

    /// <summary>
    /// Walks depth-first, adding a parent before its children. A parent with children counts only
    /// if it is closed and included in the address, while a closed leaf always counts. A closed,
    /// included header 1 with closed leaves 2 and 3 gives [1, 2, 3].
    /// </summary>
    private IEnumerable<int> GetOrderedLeafClosedHeaderIDs(IEnumerable<IHeaderElement> elements)
    {
        var listOfIDs = new List<int>();

        foreach (var elem in elements)
        {
            if (elem.Children.Any())
            {
                if (elem is IClosedHeaderElement && elem.IncludeInAddress)
                {
                    listOfIDs.Add(elem.DatabaseID);
                }

                listOfIDs.AddRange(this.GetOrderedLeafClosedHeaderIDs(elem.Children));
            }
            else if (elem is IClosedHeaderElement)
            {
                listOfIDs.Add(elem.DatabaseID);
            }
        }

        return listOfIDs;
    }
}
