/*
 * Builds and maintains a checkable tree of tables and table groups for a module, rooted in a
 * single all-tables item. Setting Module loads the module's root tables and groups, places them
 * under the root and checks it. The search string sets visibility recursively, keeping a group
 * visible when any descendant matches. Selected and all tables come from lazy depth-first walks
 * that yield child tables before the item itself. SelectTables unchecks the root and then checks
 * each reported table found by concept code.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels
{
    /// <summary>
    ///     View model for the control that is responsible for selecting table items.
    /// </summary>
    public class TableSelectorControlViewModel : ITableSelectorControlViewModel
    {
        /// <summary>
        /// After FillTableSelector this holds exactly one item, the AllTablesItem; it is null until
        /// a module is set.
        /// </summary>
        private IEnumerable<AbstractTableItem> _tableItems;
        private readonly ITableRepository _tableRepository;
        private readonly ITableGroupRepository _tableGroupRepository;
        private IModule _module;
        private string _searchString;
        /// <summary>
        /// Read directly by filtering and SetCheckedState, and assigned in FillTableSelector
        /// without raising a change notification.
        /// </summary>
        private AllTablesItem _allTablesItem;
        private bool _isEnabled = true;

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public string SearchString
        {
            get => _searchString;
            set
            {
                _searchString = value;
                OnPropertyChanged(nameof(SearchString));

                // Filtering uses the trimmed value, for example "  f 01 " becomes "f 01".
                // ClearSearch passes an empty string, which every FilterString contains, so all
                // items become visible.
                FilterTableItems(value.Trim(), TableItems);
            }
        }

        public IModule Module
        {
            get => _module;
            set
            {
                _module = value;
                // Every assignment reloads the tree from the repositories, discarding previous
                // check states.
                FillTableSelector();
            }
        }

        public AllTablesItem AllTablesItem
        {
            get => _allTablesItem;
            set
            {
                _allTablesItem = value;
                OnPropertyChanged(nameof(AllTablesItem));
            }
        }

        public IEnumerable<AbstractTableItem> TableItems
        {
            get => _tableItems;
            private set
            {
                _tableItems = value;
                OnPropertyChanged(nameof(TableItems));
            }
        }

        /// <summary>
        /// Both are lazy and walk the tree again on each enumeration, so they reflect the check
        /// states at that moment.
        /// </summary>
        public IEnumerable<ITable> SelectedTables => GetSelectedTables(TableItems);
        public IEnumerable<ITable> AllTables => GetAllTables(TableItems);

        public event PropertyChangedEventHandler PropertyChanged;

        public void ClearSearch()
        {
            SearchString = string.Empty;
        }

        /// <summary>
        /// "is not false" also accepts null, the root's indeterminate state when only some children
        /// are checked.
        /// </summary>
        public bool AnyTableSelected => AllTablesItem.IsChecked is not false;

        public TableSelectorControlViewModel(IModule module, ITableRepository tableRepository, ITableGroupRepository tableGroupRepository)
        {
            _tableRepository = tableRepository;
            _tableGroupRepository = tableGroupRepository;

            if (module != null)
            {
                Module = module;
            }
        }

        /// <summary>
        /// Children are filtered before their parent. A parent with any visible child stays visible
        /// and skips its own test. Otherwise an item is visible only if its FilterString contains
        /// the search. Only the search is lower-cased, and Contains compares ordinally against
        /// FilterString as stored. For example, searching "F 01" keeps a group visible when any
        /// child's FilterString contains "f 01".
        /// </summary>
        private void FilterTableItems(string searchString, IEnumerable<IAbstractTableItem> items)
        {
            // Reads the field, which the SearchString setter has already updated before calling
            // here.
            _allTablesItem.IsFiltered = _searchString.Trim().Length > 0;

            foreach (IAbstractTableItem item in items)
            {
                if (item.Children is not null && item.Children.Any())
                {
                    FilterTableItems(searchString, item.Children);

                    if (item.Children.Any(x => x.VisibilityState == Visibility.Visible))
                    {
                        item.VisibilityState = Visibility.Visible;

                        continue;
                    }
                }

                item.VisibilityState = item.FilterString.Contains(searchString.ToLower()) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void FillTableSelector()
        {
            var frameworkCode = _module.Code;
            // Only root-level tables and groups are loaded here; each group item receives both
            // repositories to build its own children.
            var tableRepositoryItems = _tableRepository.GetRootModuleTables(frameworkCode)
                .Select(table => new TableItem(table));

            var tableGroupRepositoryItems = _tableGroupRepository.GetRootModuleTableGroups(frameworkCode)
                .Select(x => new TableGroupItem(x, _tableRepository, _tableGroupRepository));

            // Tables are added before groups, and that order is kept under the root.
            List<AbstractTableItem> firstLevelTablesAndTableGroups = new List<AbstractTableItem>();
            firstLevelTablesAndTableGroups.AddRange(tableRepositoryItems);
            firstLevelTablesAndTableGroups.AddRange(tableGroupRepositoryItems);

            AllTablesItem allTablesItem = new AllTablesItem(firstLevelTablesAndTableGroups);

            TableItems = new List<AbstractTableItem>() { allTablesItem };
            _allTablesItem = allTablesItem;

            // A fresh tree starts with the root item checked.
            SetCheckedState(true);
        }

        private IEnumerable<ITable> GetSelectedTables(IEnumerable<IAbstractTableItem> abstractTables)
        {
            foreach (IAbstractTableItem tableItem in abstractTables)
            {
                // A null Children makes the comparison false, so leaf items skip recursion. Only
                // items whose IsChecked is exactly true are yielded; indeterminate items are not.
                if (tableItem.Children?.Count > 0)
                {
                    foreach (ITable childTable in GetSelectedTables(tableItem.Children))
                    {
                        yield return childTable;
                    }
                }

                if (tableItem is ITable table)
                {
                    if (tableItem.IsChecked is true)
                    {
                        yield return table;
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as GetSelectedTables without the check-state filter; it backs AllTables and
        /// the lookup in SelectTables.
        /// </summary>
        private IEnumerable<ITable> GetAllTables(IEnumerable<IAbstractTableItem> abstractTables)
        {
            foreach (IAbstractTableItem tableItem in abstractTables)
            {
                if (tableItem.Children?.Count > 0)
                {
                    foreach (ITable childTable in GetAllTables(tableItem.Children))
                    {
                        yield return childTable;
                    }
                }

                if (tableItem is ITable)
                {
                    yield return tableItem as ITable;
                }
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void SetCheckedState(bool checkedState)
        {
            _allTablesItem.IsChecked = checkedState;
        }

        public void SelectTables(IEnumerable<ITable> reportedTables)
        {
            // The root is unchecked first so that only the reported tables end up checked.
            SetCheckedState(false);
            // This sequence is lazy, so the tree is walked again for every reported table.
            IEnumerable<ITable> allTables = GetAllTables(TableItems);
            foreach (ITable selectedTable in reportedTables)
            {
                // Single throws when a concept code matches no table or several. A match that
                // isn't an AbstractTableItem is left unchecked.
                if (allTables.Single(table => table.Code.ConceptCode.Equals(selectedTable.Code.ConceptCode)) is AbstractTableItem tableItem)
                {
                    tableItem.IsChecked = true;
                }
            }
        }

        public void Enable(bool isEnabled)
        {
            // Raises IsEnabled's change notification so the bound control enables or disables
            // itself.
            IsEnabled = isEnabled;
        }
    }
}
