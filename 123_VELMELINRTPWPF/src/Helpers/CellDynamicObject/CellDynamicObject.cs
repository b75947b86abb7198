using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.WPF.Helpers.CellDynamicObject
{
    /// <summary>
    /// One row of the table's DataGrid. Each cell is a member named as ColumnGenerator names its
    /// column: the code of the cell's deepest column header with "." shown as "․", and " | n" added
    /// when the same header stands in more than one column of the row. Reading a member gives the
    /// cell's value and writing one sets it.
    /// </summary>
    public class CellDynamicObject : DynamicObject
    {
        private readonly Dictionary<string, ICell> cells = new Dictionary<string, ICell>();

        public CellDynamicObject(IEnumerable<ICell> cells)
        {
            var rowCells = cells.ToList();
            var columnHeaders = rowCells.Select(GetColumnHeader).ToList();
            var headerCount = new Dictionary<IHeaderElement, int>();

            for (int i = 0; i < rowCells.Count; i++)
            {
                var header = columnHeaders[i];
                if (header == null)
                {
                    continue;
                }

                headerCount[header] = headerCount.TryGetValue(header, out var count) ? count + 1 : 1;

                var name = header.Code.Replace(".", "․");
                if (columnHeaders.Count(x => header.Equals(x)) > 1)
                {
                    name = $"{name} | {headerCount[header]}";
                }

                this.cells[name] = rowCells[i];
            }
        }

        /// <summary>
        /// The cell shown in the column with the given header text, or null.
        /// </summary>
        public ICell GetCell(string columnName)
        {
            return this.cells.TryGetValue(columnName, out var cell) ? cell : null;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return this.cells.Keys;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var cell = GetCell(binder.Name);
            result = cell?.value;
            return cell != null;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            var cell = GetCell(binder.Name);
            if (cell == null)
            {
                return false;
            }

            cell.value = value;
            return true;
        }

        private static IHeaderElement GetColumnHeader(ICell cell)
        {
            // Addresses list a header's parents before it, so the last column header is the leaf.
            return cell.address.LastOrDefault(x => x.Orientation == HeaderOrientation.COLUMNS);
        }
    }
}
