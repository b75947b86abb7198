/*
 * Describes one table's mapping: its code plus lookups from names to numbers for its rows, columns
 * and sheets.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Mapping
{
    public interface ITableExcelMapping
    {
        IReadOnlyDictionary<string, int> Columns { get; }
        IReadOnlyDictionary<string, int> Rows { get; }
        IReadOnlyDictionary<string, int> Sheets { get; }

        /// <summary>
        /// Table code.
        /// </summary>
        string TableCode { get; }
    }
}
