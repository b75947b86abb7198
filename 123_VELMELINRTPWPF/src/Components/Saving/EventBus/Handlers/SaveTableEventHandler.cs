/*
 * Saves one table's edits to its underlying DDS repository, started by a SaveTableEvent. Nothing
 * happens, and no loading window is shown, until every context field of the table is filled. Open
 * tables are saved one sheet context at a time through a chain of continuations. Each step drops
 * the cells marked for removal, rebuilds empty sheets, and only then moves on. Other tables are
 * saved directly. Both paths end in the same finishing sequence: commit, filing indicator, tab
 * title, validation colours, the event's finish handlers, then closing the loading window.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.DDS.Helpers;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.TemplateSelectors;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using VELMELIN.RTP.WPF.Views;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RTKEnums = VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTP.WPF.Components.Saving.EventBus.Handlers
{
	public class SaveTableEventHandler : EventHandlerBase, IEventHandler<SaveTableEvent>
	{
		private log4net.ILog logger;

		public SaveTableEventHandler(IEventBus eventBus)
			: base(eventBus)
		{
			logger = log4net.LogManager.GetLogger(typeof(SaveTableEventHandler));
		}

		public void Handle(SaveTableEvent _event)
		{
			// An incomplete context shows a message box and ends the save before anything is
			// committed.
			if (!CheckDataCompleteness(_event.TableManager, _event.ControlManager))
				return;

			ITableStructure tableStructure = _event.TableManager.TableStructure;
			IDDSRepository ddsRepo = _event.TableManager.CRTRepository.UnderlyingRepository;

			// This loading window stays open across the asynchronous sheet chain and is closed
			// only at the end of FinalizeSavingProcess.
			LoadingWindowHelper.DisplayLoadingWindow(_event, new ServiceLocatorHelper().MessageProvider.GetMessageStructure("SaveTableEventHandler").Message);

			logger.Debug($"Saving crt changes for table {tableStructure.Key}");

			if (_event.TableManager.IsOpenTable)
			{
				List<IAddress> tableContext = [];

				var originalSheet = _event.TableManager.SheetContextHelper;
				tableContext.AddRange(_event.TableManager.GetAllSheetContext());

				// A table with no sheet contexts gets a single null entry, so the chain still runs
				// once, with SheetContextHelper set to null.
				if (!tableContext.Any())
				{
					tableContext.Add(null);
				}

				// Return here because the last step of the chain calls FinalizeSavingProcess
				// itself.
				HandleSavingOpenTable(tableContext, 0, originalSheet, _event, ddsRepo);
				return;
			}

			// Fixed tables keep a single row. An empty repository gets one row first, and Single
			// then requires that there are not two or more.
			if (!_event.TableManager.IsOpenColumnTable && !_event.TableManager.IsContextTable)
			{
				if (!ddsRepo.Rows.Any())
				{
					ddsRepo.AddRow(ddsRepo.CreateNewRow());
				}

				IDDSRow customRow = ddsRepo.Rows.Single();
				// A row whose values are all null is deleted, so an empty row is not committed.
				if (customRow.Values.All(x => x == null))
				{
					ddsRepo.DeleteRow(customRow);
				}
			}

			FinalizeSavingProcess(_event, ddsRepo);
		}

		private void FinalizeSavingProcess(SaveTableEvent _event, IDDSRepository ddsRepo)
		{
			CommitTable(_event, ddsRepo);

			// Remove asterisk from the tab name
			RemoveAsteriskFromTabName(_event);

			// Clear any validation result presentation
			ClearPreviousValidationResultsPresentation();

			// Finish handlers run after the commit and the UI clean-up, but while the loading
			// window is still open.
			foreach (var handler in _event.OnFinishHandlers)
			{
				handler.Invoke(_event.TableManager, _event.ControlManager);
			}

			// Close the loading window
			LoadingWindowHelper.CloseLoadingWindow(_event);
		}

		/// <summary>
		/// The part of the save that touches no window: the commit, then the table's filing indicator.
		/// </summary>
		internal void CommitTable(SaveTableEvent _event, IDDSRepository ddsRepo)
		{
			// Commit the changes to the DDSRepository
			ddsRepo.CommitChanges();

			// Recreate the filing indicator for the table
			ServiceLocator.Current.GetInstance<FilingIndicatorHelper>().RecreateFilingIndicatorForTable(
											_event.TableManager.TableStructure.InstanceID, _event.TableManager.TableCode);
		}

		private void HandleSavingOpenTable(IEnumerable<IAddress> sheets, int index, SheetContextHelper originalSheet, SaveTableEvent _event, IDDSRepository ddsRepo)
		{
			// The continuation for the next sheet. It is passed as a finish callback to the events
			// published below, so the next sheet is handled only after they call back.
			Action nextAction = () => HandleSavingOpenTable(sheets, index + 1, originalSheet, _event, ddsRepo);

			// This ends the chain. For example, with two sheets, indices 0 and 1 are processed,
			// and index 2 finalizes.
			if (sheets.Count() == index)
			{
				// Reset the original sheet context
				if (_event.TableManager.SheetContextHelper != null)
				{
					_event.TableManager.SheetContextHelper = originalSheet;
					eventBus.PublishEvent(new TableStructureChangedEvent(true, _event.TableManager, _event.ControlManager));
				}

				FinalizeSavingProcess(_event, ddsRepo);
				return;
			}

			IAddress currentSheetAddress = sheets.ElementAt(index);
			// Marks whether this sheet is the one the user had open, so that removing it also
			// resets the sheet combos' selection.
			bool isCurrent = originalSheet != null && (currentSheetAddress).Equals(originalSheet.CurrentSheets);

			// Switch to the desired sheet
			var sheetContext = (currentSheetAddress == null) ? null : new SheetContextHelper(currentSheetAddress);
			_event.TableManager.SheetContextHelper = sheetContext;

			IEnumerable<ICell> cellsToRemove = GetCellsToRemove(_event.TableManager);
			if (cellsToRemove.Any())
			{
				//Operate on the table structure
				ModifyTableStructureAndUpdateCells(_event.TableManager, cellsToRemove, _event.TableManager.Cells);
			}

			// The sheet has no cells left. Filtering to this sheet comes first, so the callbacks
			// can see whether the repository still holds data for it.
			if (!_event.TableManager.Cells.Any())
			{
				var filters = PrepareEmptyFilters(_event.TableManager);
				// Both callbacks share anyCells: the first sets it through its out parameter and
				// the second reads it, so their order in the list matters.
				bool anyCells = false;
				eventBus.PublishEvent(new ApplyFilterEvent(_event.TableManager, _event.ControlManager, filters,
					[(t, c) => GenerateEmptyCellsIfNeeded(_event.TableManager, _event.ControlManager, isCurrent, out anyCells), (t, c) => 
					{
						if (!anyCells)
						{
							// The removed sheet was the displayed one, so the view is cleared and
							// rebuilt before the chain continues.
							if (isCurrent)
							{
								_event.TableManager.SheetContextHelper = null;
								eventBus.PublishEvent(new TableStructureChangedEvent(true, _event.TableManager, _event.ControlManager, 
									[(t, c) => nextAction.Invoke()]));
							}
							else
							{
								// Continue with the next sheet
								nextAction.Invoke();
							}
						}
						else
							nextAction.Invoke();
					}]));
			}
			else
			{
				// The structure is republished only when cells were actually removed. Otherwise
				// the chain goes straight on.
				if (cellsToRemove.Any())
				{
					eventBus.PublishEvent(new TableStructureChangedEvent(true, _event.TableManager, _event.ControlManager, [(a, b) => nextAction.Invoke()]));
				}
				else
					nextAction.Invoke();
			}

		}

		/// <summary>
		/// Builds one filter per sheet header that is not closed. A semi-open header filters by its
		/// selected member's database ID, and an open header by its entered value. With no sheet
		/// context, the list is empty.
		/// </summary>
		private List<Filter> PrepareEmptyFilters(ITableManager tableManager)
		{
			List<Filter> result = [];
			if (tableManager.SheetContextHelper != null)
			{
				var tableStructureHelper = new TableStructureHelper();
				foreach (var header in tableManager.SheetContextHelper.CurrentSheets.Where(s => s.Orientation == RTKEnums.HeaderOrientation.SHEETS && s is not IClosedHeaderElement))
				{
					var headerId = header.DatabaseID.ToString();
					dynamic headerMember = header is ISemiOpenHeaderElement ? (header as ISemiOpenHeaderElement).SelectedMember.DatabaseID : (header as IOpenHeaderElement).Value;
					result.Add(new Filter(headerId, headerMember));
				}
			}

			return result;
		}

		private void GenerateEmptyCellsIfNeeded(ITableManager tableManager, IControlManager controlManager, bool resetCombos, out bool anyCells)
		{
			// The out value reports whether the filtered sheet already had cells. The second
			// callback uses it to choose how to continue.
			anyCells = tableManager.Cells.Any();

			if (!anyCells)
			{
				// A context table with no data loses the sheet itself. Other tables get freshly
				// mapped cells from the table structure and DDS structure.
				if (tableManager.IsContextTable)
				{
					RemoveSheet(tableManager, controlManager);
					UpdateSheetCombos(tableManager, controlManager, resetCombos);
				}
				else
				{
					IEnumerable<ICell> cells = new CellMapper().MapCells(tableManager.TableStructure, tableManager.DDSStructure);
					new TableExpansionHelper().SetDDSForLastElementAdded(tableManager, RTKEnums.HeaderOrientation.ROWS);
					tableManager.Cells = cells;
				}

				// Published in both branches so the view reflects the removed sheet or the new
				// cells.
				eventBus.PublishEvent(new TableStructureChangedEvent(true, tableManager, controlManager));
			}
		}

		private void RemoveSheet(ITableManager tableManager, IControlManager controlManager)
		{
			var sheetToRemove = tableManager.SheetContextHelper;
			tableManager.RemoveSheet(sheetToRemove);
		}

		/// <summary>
		/// Runs on the UI thread. Each sheet combo's template selector is rebuilt from the
		/// remaining sheet contexts, and its selection is cleared when the removed sheet was the
		/// current one.
		/// </summary>
		private void UpdateSheetCombos(ITableManager tableManager, IControlManager controlManager, bool resetSelection)
		{
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				var combos = new VisualTreeHelpers().FindVisualChildren<HeaderElementComboBox>(controlManager.SheetPanel);
				foreach (var combo in combos)
				{
					if (resetSelection)
					{
						combo.SelectedIndex = -1;
					}

					combo.ItemTemplateSelector = new ComboBoxTemplateSelector(tableManager.GetAllSheetContext());
				}
			}));
		}

		/// <summary>
		/// Clears the validation display on every registered table manager, not only the saved one,
		/// and then clears the tab colours.
		/// </summary>
		private void ClearPreviousValidationResultsPresentation()
		{
			foreach (var tableManager in ServiceLocator.Current.GetAllInstances<ITableManager>())
			{
				tableManager.ClearValidationResultPresentation();
			}

			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				(Application.Current.MainWindow as MainWindow).dockingManager.ClearTabColors();
			}));
		}

		/// <summary>
		/// Each cell to remove belongs to exactly one repository row, through PK_ID.Single(). For
		/// example, two cells on row 7 delete row 7 once, thanks to Distinct, and both cells then
		/// unmap their non-sheet headers against that deleted row. Header elements marked for
		/// removal are then dropped from the columns and the rows.
		/// </summary>
		private void ModifyTableStructureAndUpdateCells(ITableManager tableManager, IEnumerable<ICell> cellsToRemove, IEnumerable<ICell> allCells)
		{
			// Deferred query, evaluated again each time it is enumerated.
			IEnumerable<ICell> newCellSet = allCells.Where(x => !cellsToRemove.Contains(x));

			IDDSRepository ddsRepo = tableManager.CRTRepository.UnderlyingRepository;
			IEnumerable<int> rowsToRemoveIDs = cellsToRemove.Select(c => c.PK_ID.Single()).Distinct();
			List<IDDSRow> rowsRemoved = [];
			foreach (int id in rowsToRemoveIDs)
			{
				var row = ddsRepo.Rows.Single(r => r.ID == id);
				rowsRemoved.Add(row);
				ddsRepo.DeleteRow(row);
			}

			var headerElementMapper = new HeaderElementMapper();
			foreach (var cell in cellsToRemove)
			{
				foreach (var header in cell.address.Where(e => e.Orientation != RTKEnums.HeaderOrientation.SHEETS))
				{
					headerElementMapper.UnmapHeaderElement(header, rowsRemoved.Single(r => r.ID == cell.PK_ID.Single()));
				}
			}

			RemoveDeletedHeaderElementsAndUpdateDDS(tableManager, tableManager.TableStructure.Columns, newCellSet, RTKEnums.HeaderOrientation.COLUMNS);
			RemoveDeletedHeaderElementsAndUpdateDDS(tableManager, tableManager.TableStructure.Rows, newCellSet, RTKEnums.HeaderOrientation.ROWS);

			tableManager.Cells = newCellSet;
		}

		private void RemoveDeletedHeaderElementsAndUpdateDDS(ITableManager tableManager, IEnumerable<IHeaderElement> headerElementToCheck, IEnumerable<ICell> newCellSet, RTKEnums.HeaderOrientation orientation)
		{
			OpenTableController openTableController = new OpenTableController();
			// Add and remove are picked by orientation, so one loop serves both rows and columns.
			Action add = orientation == RTKEnums.HeaderOrientation.ROWS ? new Action(() => openTableController.AddRow(tableManager.TableStructure)) : new Action(() => openTableController.AddColumn(tableManager.TableStructure));
			Action<int> remove = orientation == RTKEnums.HeaderOrientation.ROWS ? new Action<int>((x) => openTableController.RemoveRow(x, tableManager.TableStructure)) : new Action<int>((x) => openTableController.RemoveColumn(x, tableManager.TableStructure));

			int removedItemCount = 0;

			for (int i = 0; i < headerElementToCheck.Count(); i++)
			{
				var header = headerElementToCheck.ElementAt(i) as IRemovableElement;

				if (header != null && header.IsMarkedToRemove)
				{
					// If only one row or column is left, a new one is added before removal, so the
					// structure never ends up empty.
					if ((orientation == RTKEnums.HeaderOrientation.ROWS && tableManager.TableStructure.Rows.Count == 1)
						|| (orientation == RTKEnums.HeaderOrientation.COLUMNS && tableManager.TableStructure.Columns.Count == 1))
					{
						//if removing last row
						add();
					}

					// The index is shifted by the number already removed. With elements 1 and 3
					// marked, the calls are remove(1) and then remove(2).
					remove(i - removedItemCount);
					removedItemCount++;
				}
			}
		}

		private void RemoveAsteriskFromTabName(SaveTableEvent _event)
		{
			// Trims one trailing asterisk from the tab title, on the UI thread.
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				if (_event.ControlManager.Tab.Title.EndsWith("*"))
				{
					_event.ControlManager.Tab.Title = _event.ControlManager.Tab.Title.Substring(0, _event.ControlManager.Tab.Title.Length - 1);
				}
			}));
		}

		private IEnumerable<ICell> GetCellsToRemove(ITableManager tableManager)
		{
			List<ICell> cellsToRemove = [];

			foreach (var cell in tableManager.Cells)
			{
				// Every cell is cast to CellViewModelExtension to read its ToBeRemoved flag.
				if ((cell as CellViewModelExtension).ToBeRemoved)
				{
					cellsToRemove.Add(cell);
				}
			}

			return cellsToRemove;
		}

		private bool CheckDataCompleteness(ITableManager tableManager, IControlManager controlManager)
		{
			if (!tableManager.AllContextFilled())
			{
				var messageProvider = new ServiceLocatorHelper().MessageProvider;
				var messageStructure = messageProvider.GetMessageStructure("NotAllContextDataFilled_Table");
				// The table's key fills the message placeholder.
				new CustomMessageBox(messageStructure, new[] { tableManager.TableStructure.Key }).Show();
				return false;
			}

			return true;
		}
	}
}
