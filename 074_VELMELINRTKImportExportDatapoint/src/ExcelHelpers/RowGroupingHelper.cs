/*
 * Groups a worksheet's used rows by the table code read from the table column, then matches each
 * group to a repository by that code. When the repository has context columns, a group is split
 * again by the index column. Groups whose table code has no repository are logged and dropped.
 */
using VELMELIN.RTK.DDS.Repository;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ExcelHelpers
{
    public sealed class RowGroupingHelper : IRowGroupingHelper
    {
        private readonly ILogger<RowGroupingHelper> _logger;

        public RowGroupingHelper(ILogger<RowGroupingHelper> logger = null)
        {
            // Falls back to a no-op logger, so callers may omit one.
            _logger = logger ?? NullLogger<RowGroupingHelper>.Instance;
        }

        public IReadOnlyDictionary<IDDSRepository, IEnumerable<IEnumerable<IXLRow>>> GroupByTable(IXLWorksheet worksheet, IEnumerable<IDDSRepository> ddsRepositories, int skipRows = 1)
        {
            // ToDictionary throws if two repositories share a table code.
            var ddsRepositoriesDict = ddsRepositories.ToDictionary(x => x.Code.TableCode, x => x);
            // Skip drops the header rows; with the default of 1, only the first used row is
            // dropped. Group keys are the table cell read as a string.
            var groupingByTables = worksheet.RowsUsed()
                .Skip(skipRows)
                .GroupBy(x => x.Cell(ExcelConst.Columns.Numbers.Table).GetValue<string>(), x => x);

            var toRet = new Dictionary<IDDSRepository, IEnumerable<IEnumerable<IXLRow>>>();

            foreach (var group in groupingByTables)
            {
                if (ddsRepositoriesDict.ContainsKey(group.Key))
                {
                    var tableRepository = ddsRepositoriesDict[group.Key];

                    // With context columns, rows that share one index value form one group:
                    // indexes 1, 1, 2 give two groups. Otherwise the whole table is a single
                    // group.
                    if (tableRepository.GetContextColumns().Any())
                        toRet.Add(tableRepository, group.GroupBy(x => x.Cell(ExcelConst.Columns.Numbers.Index).GetValue<int>(), x => x));
                    else
                        toRet.Add(tableRepository, new[] { group });
                }
                else
                {
                    _logger.LogWarning("Table {tableCode} is not part of the selected module.", group.Key);
                }
            }

            return toRet;
        }
    }
}
