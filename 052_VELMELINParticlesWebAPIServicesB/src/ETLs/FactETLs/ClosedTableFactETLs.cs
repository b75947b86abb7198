/*
 * Loads closed-table facts into Fact_ClosedTables_Numeric, one row per fact column. LoadFacts
 * walks each DDS structure/repository pair and handles only pairs that IsClosedTable accepts and
 * that hold at least one row. For each such table it resolves row/column/sheet codes to RC code
 * IDs once. It then calls ExecuteLoadQuery for every fact column of the table's single used row.
 * ExecuteLoadQuery looks up the dimension IDs in DimensionMappingHelper, shapes the value, unit
 * and decimal through the base class and UnitResolverHelper, and inserts the row.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ETLHelpers;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ReportETLs;
using VELMELIN.Particles.WebAPI.Services.BFTService.Helpers;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver;
using log4net;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.FactETLs
{
    internal class ClosedTableFactETLs : FactETLBase, IFactETL
    {
        /// <summary>
        /// Positional "?" placeholders; the nine arguments passed in ExecuteLoadQuery must stay in
        /// this column order.
        /// </summary>
        private const string INSERT_TARGET_QUERY = "INSERT INTO Fact_ClosedTables_Numeric (Date_ID, Table_ID, RCCode_ID, Report_ID, Entity_ID, Module_ID, Value, Unit, Decimal) VALUES (?,?,?,?,?,?,?,?,?);";
        private readonly ILog _logger;
        private readonly UnitResolverHelper _unitResolverHelper;


        public ClosedTableFactETLs(IDecimalResolver decimalResolver, IMemberMappingProvider memberMappingProvider) : base(decimalResolver, memberMappingProvider)
        {
            _logger = LogManager.GetLogger(GetType());
            _unitResolverHelper = new UnitResolverHelper();
        }

        public void LoadFacts(
            int reportID,
            Report report,
            DimensionMappingHelper dimensionMappingHelper,
            IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsMapping,
            IDatabase sourceDatabase,
            IDatabase targetDatabase,
            string currency)
        {
            foreach (var dds in ddsMapping)
            {
                _logger.Info($"Executing ETL for table {dds.Key.TableCode.Code}.");
                var stopWatch = Stopwatch.StartNew();

                // Tables with context columns or with no rows are skipped, but their timing is
                // still logged below.
                if (IsClosedTable(dds) && dds.Value.Rows.Any())
                {
                    // A closed table should hold one row; any rows after the first are ignored
                    // once this warning is logged.
                    if (dds.Value.Rows.Count() > 1 && _logger.IsWarnEnabled)
                    {
                        _logger.Warn($"Found DDS repository for closed tables with more than one row - possible duplicated datapoint error during XBRL import.");
                    }

                    IDDSRow ddsRow = dds.Value.Rows.First();

                    // RC code IDs are resolved once per table and shared by every fact column of
                    // that table.
                    IReadOnlyDictionary<RCCodeETL.RCCode, int> rcCodes = new RCCodeETL().Execute(dds.Key, targetDatabase);

                    foreach (var ddsColumn in dds.Key.FactColumns)
                    {
                        object factValue = ExecuteLoadQuery(reportID, report, dimensionMappingHelper, targetDatabase, dds.Key, ddsRow, rcCodes, ddsColumn, currency);

                        if (_logger.IsDebugEnabled)
                        {
                            _logger.Debug($"Inserting fact {dds.Key.TableCode.Code} {ddsColumn.DDSRCCode.CombinedCode}: {factValue}");
                        }
                    }
                }
                stopWatch.Stop();
                _logger.Info($"Executed ETL for table {dds.Key.TableCode.Code} in {stopWatch.Elapsed}.");

            }
        }

        /// <summary>
        /// Builds and runs one insert for a single fact column and returns the raw cell value,
        /// which the caller uses only for debug logging.
        /// </summary>
        private object ExecuteLoadQuery(
            int reportID,
            Report report,
            DimensionMappingHelper dimensionMappingHelper,
            IDatabase targetDatabase,
            IDDSStructure ddsStructure,
            IDDSRow ddsRow,
            IReadOnlyDictionary<RCCodeETL.RCCode, int> rcCodes,
            IDDSFactColumn ddsColumn,
            string currency)
        {

            // Dictionary indexers throw if the report's date, entity or module was not loaded into
            // the dimension mapping first.
            int dateId = dimensionMappingHelper.Dates[report.ReportDateTime];
            // Single throws unless exactly one mapped table has this table code, and likewise for
            // the RC code match on row, column and sheet.
            int tableId = dimensionMappingHelper.Tables.Single(x => x.Key.TableName == ddsStructure.TableCode.Code).Value;
            int rcCodeId = rcCodes.Single(x => x.Key.RowCode == ddsColumn.DDSRCCode.RowCode && x.Key.ColumnCode == ddsColumn.DDSRCCode.ColumnCode && x.Key.PageCode == ddsColumn.DDSRCCode.SheetCode).Value;
            int entityId = dimensionMappingHelper.EntityIdentifiers[report.ReportEntityIdentifier];
            int moduleId = dimensionMappingHelper.Modules[report.ReportModule];

            // The cell is read as dynamic, so the GetValue and GetFactDecimal calls below are
            // bound at run time.
            dynamic factValue = ddsRow[ddsColumn.ColumnName];

            string unit = _unitResolverHelper.GetUnitForFact(ddsColumn, currency);

            targetDatabase.ExecuteNonQuery(
                INSERT_TARGET_QUERY,
                dateId,
                tableId,
                rcCodeId,
                reportID,
                entityId,
                moduleId,
                GetValue(ddsColumn, factValue),
                unit,
                GetFactDecimal(ddsColumn, factValue));

            return factValue;
        }


    }
}
