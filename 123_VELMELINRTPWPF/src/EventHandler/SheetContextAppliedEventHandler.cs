/*
 * Responds to a new sheet (Z axis) selection in a table tab. It takes the header elements selected
 * in the combo boxes, adds the event's closed sheet headers, and looks for a stored sheet context
 * equal to that combination. A match becomes the table manager's context, and only a structure
 * change is published. With no match, a new table structure and new cells are built from the
 * initial copy, the new sheet is written back into the combos, and both a structure change (with
 * view regeneration forced) and a data change are published. All of this runs synchronously on the
 * UI thread. The semi-open combos get a refreshed item template selector at the end, even if a
 * step throws.
 */
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Generators;
using VELMELIN.RTP.WPF.Controls.TemplateSelectors;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using log4net;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.EventHandler
{
    public class SheetContextAppliedEventHandler : EventHandlerBase, IEventHandler<SheetContextAppliedEvent>
    {
        public SheetContextAppliedEventHandler(IEventBus eventBus) : base(eventBus)
        {

        }

        public void Handle(SheetContextAppliedEvent _event)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ILog logger = _event.logger;
                List<HeaderElementComboBox> comboBoxes = _event.ComboBoxes;
                IControlManager controlManager = _event.ControlManager;
                ITableManager tableManager = _event.TableManager;
                SheetsGeneratorHelpers helper = new SheetsGeneratorHelpers();
                // The context menu dictionary is replaced with an empty one before either branch
                // runs, which discards the menus of the previous sheet.
                _event.ControlManager.ContextMenus = new Dictionary<string, ContextMenu>();
                List<IHeaderElement> selectedHeaderElements = helper.GetSelectedItems(comboBoxes);
                // The closed sheet headers are appended so that the lookup below compares the full
                // combination, not only the combo selections.
                selectedHeaderElements.AddRange(_event.ClosedSheetHeaders);

                SheetContextHelper currentSheets = new SheetContextHelper(selectedHeaderElements);
                

                //Make sure table is enabled to use
                controlManager.TableDataGrid.IsEnabled = true;
                try
                {
                    // SingleOrDefault returns null when no stored context equals the combination
                    // and throws if more than one does; in both cases the finally block still
                    // runs.
                    IAddress address = tableManager.GetAllSheetContext().SingleOrDefault(x => x.Equals(currentSheets.CurrentSheets));

                    if (address != null)
                    {
                        //current sheet context already exists
                        logger.Debug("Succesfully found existing Z axis combination");
                        tableManager.SheetContextHelper = new SheetContextHelper(address);
                        // The first argument requests a new table view only when the control
                        // manager has none yet; otherwise the existing view is reused.
                        eventBus.PublishEvent(new TableStructureChangedEvent(_event.ControlManager.TableView == null, tableManager, controlManager, _event.OnFinishEventHandlers));
                    }
                    else
                    {
                        //new combination of z-axis values, create a new sheet
                        logger.Debug("Z axis combination not found, will be added");
                        tableManager.SheetContextHelper = currentSheets;
                        // HandleNewSheet reads tableManager.SheetContextHelper, so the context
                        // must be assigned on the line above before this call.
                        HandleNewSheet(tableManager);

                        //set new sheet combination back into update headers

                        helper.SetHeadersFromCombos(comboBoxes, tableManager.TableStructure.Sheets.First());

                        //and proceed
                        eventBus.PublishEvent(new TableStructureChangedEvent(true, tableManager, controlManager, _event.OnFinishEventHandlers));
                        // A new sheet adds a repository row, so a data change is also published;
                        // its handler marks the tab title with an asterisk.
                        eventBus.PublishEvent(new TableDataChangedEvent(tableManager.Key));
                    }
                }
                finally
                {
                    //make sure the combo boxes are returned back to previous state
                    foreach (var comboBox in comboBoxes.Where(com => com.HeaderElement is ISemiOpenHeaderElement))
                    {
                        // Whichever branch ran, each semi-open combo gets a selector built from
                        // the table manager's current list of sheet contexts.
                        comboBox.ItemTemplateSelector = new ComboBoxTemplateSelector(tableManager.GetAllSheetContext());
                    }
                }
               
            });
        }

        /// <summary>
        /// Builds a sheet from a copy of the initial table structure. It creates and adds one
        /// repository row, maps every flattened header element onto that row, sets the sheet
        /// headers from the current context and maps the cells. Only then are the structure and
        /// cells swapped into the table manager.
        /// </summary>
        private void HandleNewSheet(ITableManager tm)
        {
            ITableStructure newSheetStructure = tm.InitialTableStructureCopy;

            var newRepoRow = tm.CRTRepository.UnderlyingRepository.CreateNewRow();
            tm.CRTRepository.UnderlyingRepository.AddRow(newRepoRow);

            var elementMapper = new ViewStructure.DDSRepositoryToViewStructureMapper.Helper.HeaderElementMapper();

            foreach (var headerElement in newSheetStructure.FlatHeaderList)
            {
                elementMapper.MapHeaderElement(headerElement, newRepoRow, tm.DDSStructure);
            }
            newSheetStructure.SetSheetHeadersFromCurrentSheets(tm.SheetContextHelper.CurrentSheets);

            var cellMapper = new ViewStructure.DDSRepositoryToViewStructureMapper.Helper.CellMapper();
            var cells = cellMapper.MapCells(newSheetStructure, tm.DDSStructure);

            tm.TableStructure = newSheetStructure;
            tm.Cells = cells;
        }


    }
}
