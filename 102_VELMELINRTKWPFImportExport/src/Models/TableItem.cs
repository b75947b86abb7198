/*
 * Lets a table stand in the selection tree: every ITable member passes straight to the wrapped
 * table, so the item can be handed on wherever an ITable is expected, and it adds a display name
 * and a filter string.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// A table in the selection tree; it stands for the table itself.
    /// </summary>
    public class TableItem : AbstractTableItem, ITable
    {
        private readonly ITable _table;

        public TableItem(ITable table)
        {
            _table = table;
        }

        public FraTaxCode Code => _table.Code;

        public IDictionary<string, string> Label => _table.Label;

        public IDictionary<string, string> Description => _table.Description;

        public IDictionary<string, string> ExternalCodes => _table.ExternalCodes;

        public IEnumerable<ITableShadedCell> TableShadedCells => _table.TableShadedCells;

        /// <summary>
        /// Same format as TableGroupItem: concept code, " - ", then the first label value.
        /// </summary>
        public override string Name => $"{Code.ConceptCode} - {Label.Values.FirstOrDefault()}";

        public override string FilterString => Name.ToLower();
    }
}
