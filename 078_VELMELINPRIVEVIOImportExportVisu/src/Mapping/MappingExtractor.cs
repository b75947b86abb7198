/*
 * Reads a mapping worksheet in which each used row gives a table code, a dimension code, a numeric
 * position and a kind (ROW, COLUMN or SHEET). Extract groups these positions per table into three
 * dictionaries, raising OnStepProgress once per row. It then turns each group into a
 * TableExcelMapping. The grouping map lives on the instance, so a second Extract on the same
 * extractor adds to the earlier tables.
 */
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace VELMELIN.PRIVEVIO.ImportExport.VisualExcel.Mapping
{
    public class MappingExtractor
    {
        public event EventHandler<OnStepProgressEventArgument> OnStepProgress;
        /// <summary>
        /// Accumulates one table's entries, each dictionary mapping a dimension code to its Excel
        /// index.
        /// </summary>
        private class TBE
        {
            internal string table;
            internal Dictionary<string, int> rows = new Dictionary<string, int>();
            internal Dictionary<string, int> columns = new Dictionary<string, int>();
            internal Dictionary<string, int> sheets = new Dictionary<string, int>();
            internal TBE(string tab) {
                table = tab;
            }
        }
        private Dictionary<string, TBE> result = new Dictionary<string, TBE>();
        public IEnumerable<TableExcelMapping> Extract(IXLWorksheet mappingSheet){
            int currentRow = 1;
            // The progress event reports currentRow out of rowCount, for example 3 of 10.
            int rowCount = mappingSheet.RowsUsed().Count();
            foreach (IXLRow row in mappingSheet.RowsUsed())
            {
                OnStepProgress?.Invoke(this, new OnStepProgressEventArgument(currentRow, rowCount));

                string tableCode        = row.Cell(1).GetString();
                string dimensionColCode = row.Cell(2).GetString();
                // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 becomes
                // 2 and 3.5 becomes 4.
                int indexInExcel        = Convert.ToInt32(row.Cell(3).GetDouble());
                string type             = row.Cell(4).GetString();
                if (!result.ContainsKey(tableCode))
                {
                    result.Add(tableCode, new TBE(tableCode));
                }
                // The kind is matched case-sensitively. If a dimension code repeats within the
                // same table and kind, Add throws ArgumentException.
                switch (type)
                {
                    case "ROW":
                        result[tableCode].rows.Add(dimensionColCode, indexInExcel);
                        break;
                    case "COLUMN":
                        result[tableCode].columns.Add(dimensionColCode, indexInExcel);
                        break;
                    case "SHEET":
                        result[tableCode].sheets.Add(dimensionColCode, indexInExcel);
                        break;
                    default: throw new NotImplementedException();
                }
                currentRow ++;
            }
            // Select is deferred, and each mapping receives the dictionary instances held in
            // result rather than copies.
            return result.Values.Select((tbe) => new TableExcelMapping(tbe.table, tbe.rows, tbe.columns, tbe.sheets));
        }
    }
    public class TableExcelMapping
    {
        public TableExcelMapping(string tableCode, Dictionary<string, int> rows, Dictionary<string, int> columns, Dictionary<string, int> sheets)
        {
            TableCode = tableCode;
            Columns = columns;
            Sheets = sheets;
            Rows = rows;
        }

        public string TableCode { get; }
        public Dictionary<string, int> Columns { get; }
        public Dictionary<string, int> Rows { get; }
        public Dictionary<string, int> Sheets { get; }


    }
}
