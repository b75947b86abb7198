/*
 * Turns the worksheet into repository rows. Spreadsheet rows are grouped by target table, and each
 * group of spreadsheet rows becomes one new row in that table's repository. A row is created,
 * filled by the loader, then checked against the context-uniqueness helper. If another row already
 * has the same context values, the new row is deleted again and a warning lists the spreadsheet
 * row numbers that were dropped.
 */
using VELMELIN.Particles.ImportExport.DatapointList.Import.ExcelHelpers;
using VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ProgressReporting;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers
{
    public sealed class DatapointReader : IDatapointReader
    {
        private readonly ILogger _logger;
        private readonly IRowGroupingHelper _rowGroupingHelper;
        private readonly IDdsLoader _ddsLoader;
        private readonly IContextUniqnesHelper _contextUniqnesHelper;

        public DatapointReader(IRowGroupingHelper rowGroupingHelper,
                               IDdsLoader ddsLoader,
                               IContextUniqnesHelper contextUniqnesHelper,
                               ILogger<DatapointReader> logger)
        {
            _logger = logger;
            _rowGroupingHelper = rowGroupingHelper;
            _ddsLoader = ddsLoader;
            _contextUniqnesHelper = contextUniqnesHelper;
        }

        public void ReadDatapoints(IXLWorksheet worksheet, IEnumerable<IDdsRepository> ddsRepositories)
        {
            // The result maps each repository to its groups of spreadsheet rows. Its Count is the
            // total used for the per-table progress messages.
            var groupByTable = _rowGroupingHelper.GroupByTable(worksheet, ddsRepositories, 1);
            var tablesCount = groupByTable.Count;

            int tablesLoaded = 0;
            foreach (var line in groupByTable)
            {
                _logger.LogProgressIfEnabled(() => new CountProgress(tablesLoaded++, tablesCount, Status.RUNNING, "Loading tables."));

                IDdsRepository ddsRepository = line.Key;
                var tableCode = ddsRepository.DdsStructure.Table.TableCode;
                foreach (var rowGroup in line.Value)
                {
                    // The row is created before it is filled because the loader writes values into
                    // an existing repository row.
                    IDdsRepositoryRow ddsRow = ddsRepository.CreateNewRow();
                    _ddsLoader.FillDdsRow(ddsRow, rowGroup);
                    // The uniqueness check must come after filling, because it hashes the row's
                    // context values. The helper keeps its seen set across calls, so a conflict
                    // can be with a row imported earlier for the same table.
                    if (!_contextUniqnesHelper.IsContextUnique(tableCode, ddsRepository.DdsStructure.ContextColumns, ddsRow))
                    {
                        ddsRepository.DeleteRow(ddsRow);
                        _logger.LogWarning("Excel rows {rows} for table {tableCode} will not be imported due to context combination conflict with already imported rows.",
                                           string.Join(", ", rowGroup.Select(x => x.RowNumber())), tableCode.BusinessCode);
                    }
                }
            }
        }
    }
}
