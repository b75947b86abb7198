/*
 * Marks a validation result in the open table tabs. On the UI thread it clears earlier marks,
 * selects an already open tab of a reported table, and works through each open tab of a reported
 * table; tables without a tab are built through the event bus with the same steps as a callback.
 * For each tab the sheet combo boxes are first set from the result's variable context, and filters
 * and cell marks follow only after that succeeds. MoveContextToFilterForY writes into the result's
 * Filters dictionary, which PrepareDynamicValueFilters reads afterwards, so the context step must
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.ViewStructure.Builder;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.DDS.Helpers;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.Validations.Controls.Models;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using log4net;
using CommonServiceLocator;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using VELMELIN.RTK.ViewStructure;
using System.Windows.Threading;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Models;
using VELMELIN.RTP.WPF.Controls.Extensions;
using Xceed.Wpf.AvalonDock;
using VELMELIN.RTP.WPF.Helpers.CellDynamicObject;
using VELMELIN.RTK.ViewStructure.Builder.Helpers;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections;
using ValidationResult = VELMELIN.RTP.WPF.Components.Validations.Controls.Models.ValidationResult;

namespace VELMELIN.RTP.WPF.EventHandler
{
    /// <summary>
    /// Handles PresentValidationResultEvent and uses the base class's event bus to publish filter,
    /// sheet context and table build events.
    /// </summary>
    public class PresentValidationResultEventHandler : EventHandlerBase, IEventHandler<PresentValidationResultEvent>
    {
        public PresentValidationResultEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        /// <summary>
        /// The table list arrives as one comma separated string. Spaces become underscores before
        /// the split, so "T 01,T 02" gives "T_01" and "T_02", matching the program's table codes.
        /// </summary>
        public void Handle(PresentValidationResultEvent _event)
        {
            var result = _event.ValidationResult;
            var tableCodes = result.Tables.Replace(" ", "_").Split(',');
            var instanceID = result.InstanceID;

            (System.Windows.Application.Current).Dispatcher.Invoke(() =>
            {
                // Everything here runs inside the dispatcher call because tabs, view models and
                // grids are UI objects.
                IReportsTableViewModel reportsTableViewModel = ServiceLocator.Current.GetInstance<IReportsTableViewModel>();
                IEnumerable<ExtendedLayoutDocument> tabs = new AvalonDockTableTabHelper().GetTableTabs();
                // Zurücksetzen der Validierungsergebnisse
                ClearOldValidationResultPresentation(tabs, _event.DockingManager, reportsTableViewModel);

                // Falls der erste als valides Ergebnis deklarierte Tab bereits offen ist, wird dieser selektiert
                ExtendedLayoutDocument tabToSelect = tabs.FirstOrDefault(t => tableCodes.Any(c => t.Title.Contains(instanceID.ToString() + ": " + c)));
                // Tab titles have the form "<instance>: <table code>", so instance 7 and code
                // "T_01" match a tab titled "7: T_01".
                if (tabToSelect != null)
                {
                    tabToSelect.IsSelected = true;
                }

                // Open tabs are handled before building missing ones, so newly built tabs are
                // colored by their own build callback and not by this pass.
                HandleExistingTabs(tableCodes, instanceID, result, _event.DockingManager);

                // Uses the result's DTO tables, not the split code list, to decide which tables
                // still need a tab.
                RenderNotExistingTabs(result.DTOTables, _event.DockingManager, instanceID, result, eventBus);
                // The report list receives the result's tables as its validation errors for this
                // instance.
                reportsTableViewModel.SetValidationErrors(new Report(instanceID.Value), result.DTOTables);
            });
        }

        /// <summary>
        /// Removes every mark of a previous result: cell marks per tab, tab colors and the report
        /// list's errors. The new result would otherwise mix with the old one.
        /// </summary>
        private void ClearOldValidationResultPresentation(IEnumerable<ExtendedLayoutDocument> tabs, DockingManager dockingManager, IReportsTableViewModel reportsTableViewModel)
        {
            foreach (var tab in tabs)
            {
                tab.TableManager.ClearValidationResultPresentation();
            }
            dockingManager.ClearTabColors();
            reportsTableViewModel.ClearValidationErrors();
        }
                
        /// <summary>
        /// Marks the cells named by the result's variables for this table. Every cell mark is reset
        /// first. A variable with several address elements selects cells by their closed
        /// coordinates and then, in open row tables, by the selected member of the open column. A
        /// variable with one address element marks every cell carrying that code. Variables with no
        /// address mark nothing.
        /// </summary>
        private void ColorTableCells(ITableManager tableManager, IControlManager controlManager, ValidationResult result)
        {
            foreach (var cell in tableManager.Cells)
            {
                (cell as CellViewModelExtension).IsValidationResult = false;
            }
            
            // Wir suchen nach den Variablen, die als betroffen markiert wurden.
            var tableCode = tableManager.TableCode.TableCode;
            // An open column element is any header on the column axis that is not closed. Only
            // these carry a selected member to compare with the context.
            var isOpenXElement = new Func<IHeaderElement, bool>(el => !(el is IClosedHeaderElement) && el.Orientation == HeaderOrientation.COLUMNS);
            var tableVariables = result.VariableScope[tableCode];
            // The rules write table codes with spaces while the tab uses underscores, so spaces
            // are replaced before comparing.
            var tableVariablesWithValues =  result.VariableContext.Where(c => c.Key.Table.Replace(" ", "_") == tableCode);

            foreach (var variable in tableVariables)
            {             
                // Im Fall einer open row table und variablen mit closed cells müssen die cells gefunden werden,
                // die dem Wert der tableContext variable entsprechen.
                if (variable.Address.Count() > 1)
                {
                    // A cell qualifies when each closed, non-sheet element either lies on another
                    // axis than a variable element or has the same code ignoring case. For
                    // example, with variable address [R010, C020], a cell at row R010 and column
                    // C020 qualifies, while one at column C030 does not.
                    var cells = tableManager.Cells.Where(c => c.address
                        .Where(addr => addr is IClosedHeaderElement && addr.Orientation != HeaderOrientation.SHEETS)
                        .All(cAddr => variable.Address.All(vAddr => cAddr.Orientation != vAddr.Orientation || cAddr.Code.ToLower() == vAddr.ToString().ToLower())));
                    var selectedCells = new List<ICell>();

                    foreach (var cell in cells.Where(c => c.address.Any(isOpenXElement)))
                    {
                        foreach (var openAddr in cell.address.Where(isOpenXElement))
                        {
                            var code = openAddr.Code.ToUpper();
                            // Looks up the context value whose single address element equals this
                            // column's code and reads it as an integer member ID. Single requires
                            // exactly one such context entry.
                            var contextValue = Convert.ToInt32(tableVariablesWithValues.Single(v => v.Key.Address.Single().ToString().ToUpper() == code).Value.First());
                            var selectedMemberID = (openAddr as ISemiOpenHeaderElement).SelectedMember.DatabaseID;

                            // A cell is kept only when the member chosen in its open column equals
                            // the context value, so in an open row table only the offending row is
                            // marked.
                            if (contextValue == selectedMemberID)
                            {
                                selectedCells.Add(cell);
                            }
                        }
                    }

                    // When no open column matched, all cells with the right closed coordinates are
                    // marked.
                    if (!selectedCells.Any())
                    {
                        selectedCells = cells.ToList();
                    }

                    // Scrolls to the first marked cell. With an empty list FirstOrDefault gives
                    // null and the scroll method returns at once.
                    ScrollDataGridIntoCell(controlManager, selectedCells.FirstOrDefault());

                    foreach (var c in selectedCells)
                    {
                        (c as CellViewModelExtension).IsValidationResult = true;
                    }

                    // Skips the single address branch, which would otherwise mark the same
                    // variable a second time.
                    continue;
                }

                if (variable.Address.Any())
                {
                    var code = variable.Address.Single().ToString().ToUpper();
                    var cells = tableManager.Cells.Where(c => c.address.Any(el => el.Code.ToUpper() == code));
                    var affectedCells = cells.Cast<CellViewModelExtension>();

                    foreach (var cell in affectedCells)
                    {
                        // The address element that carries the code decides how the cell is
                        // marked.
                        var addr = cell.address.Single(el => el.Code.ToUpper() == code);
                        // Editable address elements are flagged as incorrect themselves; all other
                        // cells are marked as a validation result.
                        if (addr is IEditingPropertiesProvider)
                        {
                            (addr as IEditingPropertiesProvider).ValueIncorrect = true;
                        }
                        else
                        {
                            cell.IsValidationResult = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls the table's data grid to the row holding the given cell. It compares the cell of
        /// each row and column, looked up by column header, with the target and calls
        /// ScrollIntoView for each match.
        /// </summary>
        private void ScrollDataGridIntoCell(IControlManager controlManager, ICell cell)
        {
            if (cell == null)
            {
                return;
            }

            (System.Windows.Application.Current).Dispatcher.Invoke(() =>
            {
                var dg = controlManager.TableDataGrid;
                foreach (var item in dg.Items as IEnumerable)
                {
                    foreach (DataGridColumn column in dg.Columns)
                    {
                        var columnCell = ((item as CellDynamicObject).GetCell(column.Header.ToString()));

                        if (columnCell.Equals(cell))
                        {
                            dg.ScrollIntoView(item);
                        }
                    }
                }
            });                
        }

        /// <summary>
        /// In an open row table the result's filters are applied first, and the cells are colored
        /// in the filter event's finish callback, so the marks are set on the rows left after
        /// filtering. Other tables are colored directly.
        /// </summary>
        private void ApplyTableFiltersAndColorCells(ITableManager tableManager, IControlManager controlManager, ValidationResult result)
        {
            var tableCode = tableManager.TableCode.TableCode;
            var filterDictionary = result.Filters;

            if (tableManager.IsOpenRowTable)
            {
                var filters = new List<Filter>();
                filters = PrepareDynamicValueFilters(tableManager.TableStructure.Rows.FirstOrDefault(), filterDictionary);

                base.eventBus.PublishEvent<ApplyFilterEvent>(new ApplyFilterEvent(tableManager, controlManager, filters, new List<OnFinishEventCallback>
                {
                    (t,c) =>
                    {
                        ColorTableCells(tableManager, controlManager, result); 
                    }
                }));
            }
            else
            {
                ColorTableCells(tableManager, controlManager, result);
            }
           
        }

        /// <summary>
        /// Turns the result's filters, keyed by header database ID, into grid filters, one per
        /// value. Keys that are not headers on the row's first-child chain are ignored. For
        /// example, {12: ["345"]} with header 12 as an enumeration gives an equality filter on "12"
        /// with member ID 345. Values of other data types are converted back to their typed form
        /// first.
        /// </summary>
        internal List<Filter> PrepareDynamicValueFilters(IHeaderElement exampleRow, Dictionary<int, List<string>> filters)
        {
            var newFilters = new List<Filter>();
            var openAxesIds = MapOpenAxesDataTypes(exampleRow);
            var converter = new DataTypeValidator();

            foreach (var filter in filters)
            {
                foreach (var filterValue in filter.Value)
                {
                    if (openAxesIds.ContainsKey(filter.Key))
                    {
                        // member open axes
                        if (openAxesIds[filter.Key] == DataType.ENUMERATION && !string.IsNullOrEmpty(filterValue))
                        {
                            // Enumeration values are member database IDs, so they are compared as
                            // integers with Equals. An empty value falls through to the converter
                            // instead.
                            newFilters.Add(new Filter(filter.Key.ToString(), Convert.ToInt32(filterValue), Filter.ComparatorEnum.Equals));                                
                            continue;
                        }

                        var value = converter.ConvertBack(filterValue, openAxesIds[filter.Key]);
                        newFilters.Add(new Filter(filter.Key.ToString(), value));
                    }
                }
            }

            return newFilters;
        }

        /// <summary>
        /// Maps each header on the row's first-child chain, down to the first closed header, to its
        /// data type. Open headers give their dimension's data type, and every other header gives
        /// ENUMERATION. Dictionary.Add throws if two headers in the chain share a database ID.
        /// </summary>
        private Dictionary<int, DataType> MapOpenAxesDataTypes(IHeaderElement row)
        {
            var openAxesIds = new Dictionary<int, DataType>();

            for (var header = row; header != null && !(header is IClosedHeaderElement); header = header.Children.FirstOrDefault())
            {
                if(header is IOpenHeaderElement)
                {
                    var openHeader = header as IOpenHeaderElement;
                    openAxesIds.Add(openHeader.DatabaseID, openHeader.DimensionDataType);
                    continue;
                }

                openAxesIds.Add(header.DatabaseID, DataType.ENUMERATION);
                
            }

            return openAxesIds;
        }

        /// <summary>
        /// Requests a tab for each result table that has no tab or floating window titled with
        /// "&lt;instance&gt;: &lt;concept code&gt;". The built tab is drawn in red, and its
        /// callback applies the context and then the filters and cell marks. Without an instance ID
        /// nothing is built.
        /// </summary>
        private void RenderNotExistingTabs(IEnumerable<RTK.DPM.DTO.Model.ITable> tables, DockingManager dockingManager, int? instanceID, ValidationResult result, RTP.EventBusRepository.EventBus.Abstract.IEventBus eventBus)
        {
            var tabs = (dockingManager).GetAllTabsAndFloatingWindows();
            foreach (var code in tables.Select(x => x.Code))
            {
                if (!tabs.Any(t => t.Title.Contains(instanceID.ToString() + ": " + code.ConceptCode)))
                {
                    var tableCode = new Code(code);
                    if (instanceID.HasValue)
                    {
                        var callbacks = new List<OnFinishEventCallback>()
                        {
                            (t,c) =>
                            {
                                ApplyContext(t,c, result, new Action(delegate ()
                                {
                                    ApplyTableFiltersAndColorCells(t, c, result);
                                }));
                            }
                        };

                        eventBus.PublishEvent<BuildTableControlStartEvent>(new BuildTableControlStartEvent(tableCode, instanceID.Value, callbacks, Brushes.Red));
                    }
                }
            }
        }

        /// <summary>
        /// Handles tabs that are already open. A tab is used only when it is found by its exact
        /// name, belongs to the result's instance and its title contains its table manager's key.
        /// Each used tab gets the context, filters and cell marks, and all used tabs are then
        /// colored red in one call.
        /// </summary>
        private void HandleExistingTabs(IEnumerable<string> tableCodes, int? instanceID, ValidationResult result, DockingManager dockingManager)
        {
            var unchangedTabs = new List<string>();
            foreach (var tableCode in tableCodes)
            {
                var existingTab = (dockingManager).GetTabOrFloatingWindowByName(instanceID.ToString() + ": " + tableCode);

                if (existingTab != null && existingTab.TableManager.TableStructure.InstanceID == instanceID && existingTab.Title.Contains(existingTab.TableManager.Key))
                {
                    unchangedTabs.Add(existingTab.Title);

                    ApplyContext(existingTab.TableManager, existingTab.ControlManager, result, new Action(delegate ()
                    {
                        ApplyTableFiltersAndColorCells(existingTab.TableManager, existingTab.ControlManager, result);
                    }));                                      
                }
            }
            (dockingManager).ColorTabs(Brushes.Red, unchangedTabs.ToArray());
        }

        /// <summary>
        /// The result's context in the table; the values of its Y-axis headers become filters of the
        /// result. The rules name the table with spaces where the program has underscores.
        /// </summary>
        internal IEnumerable<KeyValuePair<IVariableNode, List<string>>> MoveTableContextToFilters(ITableManager tableManager, ValidationResult result)
        {
            // Where is lazy, so the context is filtered again each time the returned sequence is
            // enumerated.
            var contexts = result.VariableContext.Where(c => c.Key.Table.Replace(" ", "_") == tableManager.TableCode.TableCode);

            // Sicherstellen, dass auch für die Y-Achse (OpenTable = Row) Filter aufgebaut werden
            if (contexts.Any())
            {
                // Adds row header values from the context to the result's filters, which the later
                // filter step reads.
                MoveContextToFilterForY(result, tableManager.TableStructure.Rows.FirstOrDefault(), contexts);
            }

            return contexts;
        }

        /// <summary>
        /// Selects, in the sheet panel's combo boxes, the members named by the result's context.
        /// Filters and cell marks run only if every combo box received a selection. For example,
        /// with two combo boxes and a context matching only one, the count is 1 of 2 and nothing
        /// further happens. Context tables run the action after SheetContextAppliedEvent finishes;
        /// other tables run it at once.
        /// </summary>
        private void ApplyContext(ITableManager tableManager, IControlManager controlManager, ValidationResult result, Action setFiltersColorCells)
        {
            var contexts = MoveTableContextToFilters(tableManager, result);

            // Der eigentliche ApplyContext Kram
            contexts = contexts.Where(c => c.Value.All(v => !string.IsNullOrEmpty(v)));
            List<HeaderElementComboBox> comboBoxes = null;

            var match = false;
            (System.Windows.Application.Current).Dispatcher.Invoke(() => 
            {
                comboBoxes = new VisualTreeHelpers().FindVisualChildren<HeaderElementComboBox>(controlManager.SheetPanel).ToList();
                int matchChildrenCount = 0;
                foreach (var context in contexts)
                {
                    foreach (var child in comboBoxes)
                    {
                        foreach (var item in child.Items)
                        {
                            // The context's address must hold exactly one element, its header
                            // code.
                            var code = context.Key.Address.Single().ToString().ToUpper();
                            var value = context.Value.First();
                            if (child.HeaderElement.Code.ToUpper() == code)
                            {
                                if (item is IMemberElement)
                                {
                                    // Member items are matched by database ID, and plain string
                                    // items by their text.
                                    if ((item as IMemberElement).DatabaseID == Convert.ToInt32(value))
                                    {
                                        child.SelectedItem = item;
                                        matchChildrenCount++;
                                    }
                                }
                                else if (item is string)
                                {
                                    var headerElement = child.HeaderElement;
                                    if (item.ToString() == value)
                                    {                                        
                                        child.SelectedItem = item;
                                        matchChildrenCount++;
                                    }
                                }
                            }
                        }
                    }
                }
                // The count is compared with the number of combo boxes, so a combo box with no
                // matching context blocks the rest.
                match = matchChildrenCount == comboBoxes.Count;
            });

            if (match)
            {
                if (tableManager.IsContextTable)
                {
                    // The sheet's closed headers go with the event together with the chosen combo
                    // boxes.
                    var closedHeaders = new TableStructureHelpers().GetClosedHeaderSheetElements(tableManager.TableStructure.Sheets);
                    base.eventBus.PublishEvent<SheetContextAppliedEvent>(
                        new SheetContextAppliedEvent(
                            tableManager,
                            controlManager,
                            comboBoxes,
                            LogManager.GetLogger(typeof(PresentValidationResultEventHandler)),
                            closedHeaders,
                            new List<OnFinishEventCallback>
                            {
                                (t,c) =>
                                {
                                    setFiltersColorCells.Invoke();
                                }
                            }));
                }
                else
                {
                    setFiltersColorCells.Invoke();
                }
                
            }
        }
        
        /// <summary>
        /// Walks the first-child chain of the given row header down to the first closed header.
        /// Each header whose code appears in a context address gets that context's values as a
        /// filter under its database ID. Filters already present for that ID are kept. For example,
        /// header "DIM1" with ID 55 and a context ["8"] on "dim1" gives Filters[55] = ["8"].
        /// </summary>
        internal void MoveContextToFilterForY(ValidationResult result, IHeaderElement headerElement, IEnumerable<KeyValuePair<IVariableNode, List<string>>> contextValues)
        {
            for (var header = headerElement; header != null && !(header is IClosedHeaderElement); header = header.Children.FirstOrDefault())
            {
                var headerCode = header.Code.ToUpper();
                if (contextValues.Any(c => c.Key.Address.Any(x => x.ToString().ToUpper() == headerCode)))
                {
                    // Single throws if two context entries name the same header.
                    var context = contextValues.Single(c => c.Key.Address.Any(x => x.ToString().ToUpper() == headerCode));
                    if (!result.Filters.ContainsKey(header.DatabaseID))
                    {
                        result.Filters.Add(header.DatabaseID, context.Value);
                    }
                }
            }
        }
    }
}
