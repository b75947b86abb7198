using System.Collections.Generic;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// Root of the table selection tree: checking it checks every table of the module.
    /// </summary>
    public class AllTablesItem : AbstractTableItem
    {
        private bool _isFiltered;

        public AllTablesItem(IEnumerable<AbstractTableItem> children)
        {
            AddChildren(children);
            IsExpanded = true;
        }

        public override string Name => "All tables";

        public override string FilterString => Name.ToLower();

        /// <summary>
        /// True while a search hides some tables; checking a node then reaches only the tables
        /// shown.
        /// </summary>
        public bool IsFiltered
        {
            get => _isFiltered;
            set
            {
                _isFiltered = value;
                OnPropertyChanged(nameof(IsFiltered));
            }
        }
    }
}
