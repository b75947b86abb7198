/*
 * Holds one table's mapping as built by MappingExtractor, with names read from the mapping sheet
 * as keys and target numbers as values. The constructor keeps references to the passed
 * dictionaries and exposes them read-only, so any later change to them shows through.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Mapping
{
    public class TableExcelMapping : ITableExcelMapping
    {
        public TableExcelMapping(string tableCode, Dictionary<string, int> rows, Dictionary<string, int> columns, Dictionary<string, int> sheets)
        {
            TableCode = tableCode;
            Columns = columns;
            Sheets = sheets;
            Rows = rows;
        }

        public string TableCode { get; }

        public IReadOnlyDictionary<string, int> Columns { get; }

        public IReadOnlyDictionary<string, int> Rows { get; }

        public IReadOnlyDictionary<string, int> Sheets { get; }
    }
}
