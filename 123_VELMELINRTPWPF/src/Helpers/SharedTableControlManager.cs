/*
 * Holds one table's structures, cells and views, either as a single set or, when the table type
 * has the OpenSheets flag, as one set per sheet address. The SheetContextHelper property selects
 * the current sheet address. TableStructure, Cells, CellsWithContext and TableView all resolve
 * through it, so the context must be set before they are read. Setting a context on a context
 * table adds a copy of the initial structure for a sheet that has none, then raises the
 * sheet-context-changed event. RemoveSheet deletes that sheet's rows from the repository, drops
 * its mappings and clears the context.
 */
using VELMELIN.RTK.DDS;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.CRT.Interface;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.SharedEvents;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace VELMELIN.RTP.WPF.Helpers
{
    internal class SharedTableControlManager : ITableManager, IControlManager
    {
        #region Fields

        /// <summary>
        /// Cells per structure; AllCells flattens every entry, and the TableStructure getter
        /// chooses among entries when there are several.
        /// </summary>
        private Dictionary<ITableStructure, IEnumerable<ICell>> tableStructureToCellsMapping;
        /// <summary>
        /// Structure per sheet address; only the SheetContextHelper setter adds entries, and only
        /// for context tables.
        /// </summary>
        private Dictionary<IAddress, ITableStructure> sheetContextToTableStructureMapping;
        private Dictionary<IAddress, TableView> sheetContextToTableViewMapping;
        private ITableStructure initialTableStructure;
        private SheetContextHelper sheetContextHelper;
        private VisualTreeHelpers visualTree = new VisualTreeHelpers();
        /// <summary>
        /// View used when the table is not a context table or no sheet context is set.
        /// </summary>
        private TableView tableView;
        private bool isContextTable;
        private bool isOpenRowTable;
        private bool isOpenColumnTable;

        #endregion

        #region Constructor

        private SharedTableControlManager()
        {
            tableStructureToCellsMapping = new Dictionary<ITableStructure, IEnumerable<ICell>>();
            sheetContextToTableStructureMapping = new Dictionary<IAddress, ITableStructure>();
            sheetContextToTableViewMapping = new Dictionary<IAddress, TableView>();
            ContextMenus = new Dictionary<string, System.Windows.Controls.ContextMenu>();
            HeadersToRemove = new List<IHeaderElement>();
        }

        #region Probably Constructors

        public SharedTableControlManager(IDDSStructure ddsStructure, ICRTRepository crtRepository, ITableStructure initialTableStructure) : this()
        {
            CRTRepository = crtRepository;
            DDSStructure = ddsStructure;
            // Kept as the template from which InitialTableStructureCopy seeds each new sheet
            // context.
            this.initialTableStructure = initialTableStructure.Copy();
            // Each flag is tested on its own, so a table can be a context table and an open-row or
            // open-column table at once.
            isContextTable = initialTableStructure.GetTableType().HasFlag(TableType.OpenSheets);
            isOpenRowTable = initialTableStructure.GetTableType().HasFlag(TableType.OpenRows);
            isOpenColumnTable = initialTableStructure.GetTableType().HasFlag(TableType.OpenColumns);
        }

        #endregion

        #endregion

        #region Properties

        #region Basic Properties

        public ICode TableCode { get; set; }
        public bool IsContextTable { get => isContextTable; }
        public bool IsOpenRowTable { get => isOpenRowTable; }
        public bool IsOpenColumnTable { get => isOpenColumnTable; }
        public string Key { get => TableStructure.Key; }
        public string TabName { get => Key;  }
        public ITableStructure TableStructure
        {
            get
            {
                if (IsContextTable && SheetContextHelper != null)
                {
                    // Throws KeyNotFoundException if the current address was never added; the
                    // SheetContextHelper setter adds it first.
                    return sheetContextToTableStructureMapping[SheetContextHelper.CurrentSheets];
                }
                else if (tableStructureToCellsMapping.Count > 1)
                {
                    // Picks the structure whose cells are all shaded, and Single throws if none or
                    // more than one qualifies. All is true on an empty list, so with two
                    // structures, one of them having zero cells, the empty one is picked.
                    return tableStructureToCellsMapping.Single(x => x.Value.All(cell => cell.isShaded)).Key;
                }
                else
                    return tableStructureToCellsMapping.Single().Key;
            }
            set
            {
                if (IsContextTable && SheetContextHelper != null)
                {
                    // The new structure gets no cells entry here, so the Cells getter throws until
                    // Cells is assigned.
                    tableStructureToCellsMapping.Remove(sheetContextToTableStructureMapping[SheetContextHelper.CurrentSheets]);
                    sheetContextToTableStructureMapping[SheetContextHelper.CurrentSheets] = value;
                }
                else
                {
                    // Discards all previous structures and their cells; the new structure starts
                    // with an empty cell list.
                    tableStructureToCellsMapping.Clear();
                    tableStructureToCellsMapping.Add(value, new List<ICell>());
                }
            }
        }
        public ITableStructure InitialTableStructureCopy { get => initialTableStructure.Copy(); }
        public IEnumerable<ICell> AllCells { get => tableStructureToCellsMapping.Values.SelectMany(x => x); } //Flattens all tableStructures to all cells
        public IEnumerable<ICell> Cells
        {
            get { return tableStructureToCellsMapping[TableStructure]; } //Gets specific cells based on Table Structure
            set
            {
                // Wraps every cell that is not already a CellViewModelExtension and keeps those
                // that are, so the stored list holds only that type.
                List<ICell> view = new List<ICell>();
                foreach (var cell in value)
                {
                    if (cell is CellViewModelExtension)
                    {
                        view.Add(cell);

                    }
                    else
                    {
                        view.Add(new CellViewModelExtension(cell));

                    }
                }
                // The indexer adds or replaces the entry for the current structure.
                tableStructureToCellsMapping[TableStructure] = view;
            }
        }
        public IEnumerable<ICell> CellsWithContext
        {
            get
            {
                if (SheetContextHelper != null && SheetContextHelper.CurrentSheets != null)
                {
                    return Cells.Where(x => x.SheetAddress == SheetContextHelper.CurrentSheets);
                }
                else
                {
                    return Cells;
                }
            }

        }
        public ICRTRepository CRTRepository { get; }
        public SheetContextHelper SheetContextHelper
        {
            get { return sheetContextHelper; }
            set
            {
                // Captured before the overwrite so the event receives both the old and the new
                // context.
                var oldvalue = sheetContextHelper;
                sheetContextHelper = value;

                if (IsContextTable)
                {
                    // Adds only when missing, so returning to a sheet keeps its edited structure;
                    // a null value skips seeding but still raises the event.
                    if (value != null && !sheetContextToTableStructureMapping.ContainsKey(SheetContextHelper.CurrentSheets))
                    {
                        sheetContextToTableStructureMapping.Add(SheetContextHelper.CurrentSheets, InitialTableStructureCopy);
                    }
                }

                // Raised on every assignment, including null or the same value.
                InvokeOnSheetContextChangedEvent(oldvalue, sheetContextHelper);
            }
        }
        public IEnumerable<IAddress> GetAllSheetContext()
        {
            // Stays empty for tables that are not context tables.
            return sheetContextToTableStructureMapping.Keys;

        }
        public void RemoveSheet(SheetContextHelper sheet)
        {
            // Throws if the sheet was never added or its structure has no cells entry.
            var oldTableStructure = sheetContextToTableStructureMapping[sheet.CurrentSheets];
            var oldCells = tableStructureToCellsMapping[oldTableStructure];

            // Selects rows whose ID matches the single primary key of any of the sheet's cells;
            // Single throws for a cell with zero or several PK_ID values. ToList gathers the rows
            // before deletion begins.
            foreach (var row in CRTRepository.UnderlyingRepository.Rows.Where(r => oldCells.Any(c => c.PK_ID.Single() == r.ID)).ToList())
            {
                CRTRepository.UnderlyingRepository.DeleteRow(row);
            }

            // One commit after all deletions.
            CRTRepository.UnderlyingRepository.CommitChanges();

            sheetContextToTableStructureMapping.Remove(sheet.CurrentSheets);
            sheetContextToTableViewMapping.Remove(sheet.CurrentSheets);
            tableStructureToCellsMapping.Remove(oldTableStructure);
            // Clears the context and raises the event even when the removed sheet was not the
            // current one.
            SheetContextHelper = null;
        }
        public TableView TableView
        {
            get
            {
                if (IsContextTable && SheetContextHelper != null)
                {
                    if (sheetContextToTableViewMapping.ContainsKey(SheetContextHelper.CurrentSheets))
                    {
                        return sheetContextToTableViewMapping[SheetContextHelper.CurrentSheets];
                    }
                    else
                    {
                        // A sheet that has had no view assigned yet yields null.
                        return null;
                    }
                }
                else
                {
                    return tableView;
                }
            }
            set
            {
                if (IsContextTable && SheetContextHelper != null)
                {
                    if (!sheetContextToTableViewMapping.ContainsKey(SheetContextHelper.CurrentSheets))
                    {
                        sheetContextToTableViewMapping.Add(SheetContextHelper.CurrentSheets, value);
                    }
                    else
                    {
                        sheetContextToTableViewMapping[SheetContextHelper.CurrentSheets] = value;
                    }
                }
                else
                {
                    tableView = value;
                }

                // The tab shows whatever view was assigned, whichever mapping stored it.
                if (Tab != null)
                {
                    Tab.Content = value;
                }
            }
        }
        public System.Windows.Controls.DataGrid TableDataGrid
        {
            get
            {
                if (TableView != null)
                {
                    // The child is found by element name; a missing or non-DataGrid match gives
                    // null.
                    return visualTree.FindVisualChild(TableView, "TableDataGrid") as System.Windows.Controls.DataGrid;
                }
                return null;
            }
        }

        #endregion

        #region WPF

        public Xceed.Wpf.AvalonDock.Layout.LayoutDocument Tab { get; set; }
        public System.Windows.Controls.Grid SheetPanel { get; set; }
        public Dictionary<string, System.Windows.Controls.ContextMenu> ContextMenus { get; set; }
        public IEnumerable<IAddress> AddressesToRemove { get; set; }
        public System.Windows.Media.Brush TabColor { get; set; }
        public List<IHeaderElement> HeadersToRemove { get; set; }

        #endregion

        /// <summary>
        /// True if either open flag is set.
        /// </summary>
        public bool IsOpenTable { get => IsOpenRowTable || IsOpenColumnTable; }
        public IDDSStructure DDSStructure { get;}

        #endregion

        #region Events / Delegates

        public event OnSheetContextChangedDelegate OnSheetContextChangedEvent;

        #endregion

        #region Methods

        private void InvokeOnSheetContextChangedEvent(SheetContextHelper oldSheetContext, SheetContextHelper newSheetContext)
        {
            // Skips raising when there are no subscribers.
            if (OnSheetContextChangedEvent != null)
            {
                OnSheetContextChangedEvent(oldSheetContext, newSheetContext);
            }
        }

        #endregion
    }
}
