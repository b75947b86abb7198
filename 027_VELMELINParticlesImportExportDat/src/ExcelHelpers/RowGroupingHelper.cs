/*
 * Groups the used rows of a worksheet by the table code in their first cell and pairs each group
 * with the repository whose table business code matches. Tables with context columns are split
 * further by the integer in the sixth cell, so each sub-group shares that number. Tables without
 * context columns keep all their rows as one group. Rows whose table code matches no repository
 * are logged as a warning and dropped.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ExcelHelpers
{
    public sealed class RowGroupingHelper : IRowGroupingHelper
    {
        private readonly ILogger<RowGroupingHelper> _logger;

        public RowGroupingHelper(ILogger<RowGroupingHelper> logger = null)
        {
            _logger = logger ?? NullLogger<RowGroupingHelper>.Instance;
        }

        public IReadOnlyDictionary<IDdsRepository, IEnumerable<IEnumerable<IXLRow>>> GroupByTable(IXLWorksheet worksheet, IEnumerable<IDdsRepository> ddsRepositories, int skipRows = 1)
        {
            // ToDictionary throws if two repositories share a table business code.
            var tableGroupedDdsRepositories = ddsRepositories.ToDictionary(x => x.DdsStructure.Table.TableCode.BusinessCode, x => x);
            // With the default skipRows of 1, the first used row is left out of grouping.
            var tableGroupedRows = worksheet.RowsUsed().Skip(skipRows).GroupBy(x => x.Cell(1).GetValue<string>(), x => x);

            var res = new Dictionary<IDdsRepository, IEnumerable<IEnumerable<IXLRow>>>();

            foreach (var group in tableGroupedRows)
            {
                if (tableGroupedDdsRepositories.ContainsKey(group.Key))
                {
                    var ddsRepository = tableGroupedDdsRepositories[group.Key];
                    // Reading cell six as an int fails on cells that are not numeric.
                    if (ddsRepository.DdsStructure.ContextColumns.Any())
                        res.Add(ddsRepository, group.GroupBy(x => x.Cell(6).GetValue<int>(), x => x));
                    else res.Add(ddsRepository, new[] { group });
                }
                else _logger.LogWarning("Table {tableCode} is not part of table set provided for import.", group.Key);
            }
            return res;
        }
    }
}
