using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;
using VELMELIN.Particles.ImportExport.VisualExcel.Constant;
using VELMELIN.Particles.ProgressReporting;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Mapping
{
    /// <summary>
    /// Extractor map excel used to export data to visual excel
    /// </summary>
    public class MappingExtractor : IMappingExtractor
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">Logger instance used for providing user feedback.</param>
        public MappingExtractor(ILogger<MappingExtractor> logger)
        {
            _logger = logger;
        }

        /// <inheritdoc />
        public IEnumerable<ITableExcelMapping> Extract(IXLWorksheet mappingSheet)
        {
            var tablesByCode = new Dictionary<string, TBE>();

            // RowsUsed skips empty rows, so blank sheet lines are neither counted nor read; the
            // sequence is enumerated twice, once here for the progress total.
            var rows = mappingSheet.RowsUsed();
            var rowCount = rows.Count();
            // Starts at one so the first report reads 1 of N and the last N of N.
            int currentRow = 1;

            foreach (var row in rows)
            {
                _logger.LogProgressIfEnabled(() =>
                    new CountProgress(currentRow, rowCount, Status.Running, "Extracting mapping."));

                string tableCode = row.Cell(1).GetString();
                string readName = row.Cell(2).GetString();
                // GetDouble fails on non-numeric text; Convert.ToInt32 rounds half to even, so 2.5
                // becomes 2 and 3.5 becomes 4.
                int writingItem = Convert.ToInt32(row.Cell(3).GetDouble());
                string type = row.Cell(4).GetString();

                // The first row of a table code creates its entry; later rows with that code add
                // to it.
                if (!tablesByCode.ContainsKey(tableCode))
                    tablesByCode.Add(tableCode, new TBE(tableCode));

                switch (type)
                {
                    case "ROW":
                        // Add throws if a name appears twice for the same table and type.
                        tablesByCode[tableCode].rows.Add(readName, writingItem);
                        break;
                    case "COLUMN":
                        tablesByCode[tableCode].columns.Add(readName, writingItem);
                        break;
                    case "SHEET":
                        tablesByCode[tableCode].sheets.Add(readName, writingItem);
                        break;
                    // Type matching is case-sensitive; any other value, empty included, aborts the
                    // whole extraction.
                    default:
                        throw new NotImplementedException();
                }

                currentRow++;
            }

            // Deferred: each enumeration builds new TableExcelMapping objects, all sharing the
            // same dictionaries.
            return tablesByCode.Values.Select(tbe => new TableExcelMapping(tbe.table, tbe.rows, tbe.columns, tbe.sheets));
        }

        /// <summary>
        /// Just a temporal class to store the TableExcelMapping while processing all the relevant columns and so
        /// this mapping information is readonly.
        /// </summary>
        private sealed class TBE // TableExcelMapping
        {
            /// <summary>
            /// Table code
            /// </summary>
            internal string table;
            /// <summary>
            /// ROW mapping information
            /// </summary>
            internal Dictionary<string, int> rows;
            /// <summary>
            /// COLUMNS mapping information
            /// </summary>
            internal Dictionary<string, int> columns;
            /// <summary>
            /// SHEETS mapping information
            /// </summary>
            internal Dictionary<string, int> sheets;

            internal TBE(string tab)
            {
                this.table = tab;
                this.rows = new Dictionary<string, int>();
                this.columns = new Dictionary<string, int>();
                this.sheets = new Dictionary<string, int>();
            }
        }
    }
}
