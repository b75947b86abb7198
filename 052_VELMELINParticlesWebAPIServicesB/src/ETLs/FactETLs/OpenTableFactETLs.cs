/*
 * Loads the numeric facts of open tables into Fact_OpenTables_Numeric. LoadFacts walks each table
 * structure with its repository of rows and skips closed tables and those with no rows or no fact
 * columns. For every remaining row it first loads the row's context and the table's RC codes, then
 * inserts one fact per fact column. ExecuteLoadQuery turns the report, table, code and context
 * into target IDs and writes the fact with its value, unit and decimals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ContextETL;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ETLHelpers;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ReportETLs;
using VELMELIN.Particles.WebAPI.Services.BFTService.Helpers;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver;
using log4net;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.FactETLs
{
    class OpenTableFactETLs : FactETLBase, IFactETL
    {
        private readonly ILog _logger;
        private readonly UnitResolverHelper _unitResolverHelper;

        private const string INSERT_FACT_QUERY = "INSERT INTO Fact_OpenTables_Numeric (Date_ID, Table_ID, RCCode_ID, Report_ID, Entity_ID, Module_ID, Context_ID, Value, Unit, Decimal) VALUES (?,?,?,?,?,?,?,?,?,?);";

        public OpenTableFactETLs(IDecimalResolver decimalResolver,
            IMemberMappingProvider memberMappingProvider
            ) : base(decimalResolver, memberMappingProvider)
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
            var contextETL = new ContextETL.ContextETL();
            var contextLoader = new ContextLoader();
            foreach (var entry in ddsMapping)
            {
                _logger.Info("Executing ETL for table " + entry.Key.TableCode.Code + ".");
                var watch = Stopwatch.StartNew();
                var ddsStructure = entry.Key;
                var ddsRepository = entry.Value;
                // Skipped tables are still timed and logged. For a table with 3 rows and 4 fact
                // columns, the loop below loads 3 contexts, runs 3 RC code passes and inserts 12
                // facts.
                if (!IsClosedTable(entry) &&
                    ddsRepository.Rows.Any() &&
                    ddsStructure.FactColumns.Any()
                    )
                {
                    foreach (var ddsRow in ddsRepository.Rows)
                    {
                        var contextMapping = contextETL.GetRowContextMapping(sourceDatabase, ddsRow, ddsStructure);
                        // The context must be loaded before the row's facts because its ID goes
                        // into every fact of this row.
                        int currentContextID = contextLoader.LoadContext(contextMapping, targetDatabase);
                        // This runs once per row, not once per table. The insert-or-ignore in
                        // RCCodeETL makes repeat passes return the same IDs instead of adding
                        // rows.
                        var rcCodes = new RCCodeETL().Execute(ddsStructure, targetDatabase);
                        foreach (var ddsColumn in ddsStructure.FactColumns)
                        {
                            if (_logger.IsDebugEnabled)
                            {
                                _logger.Debug($"Inserting fact {ddsStructure.TableCode.Code} {ddsColumn.DDSRCCode.CombinedCode}: {ddsRow[ddsColumn.ColumnName]}");
                            }
                            ExecuteLoadQuery(reportID, report, dimensionMappingHelper, targetDatabase, ddsStructure, ddsRow, rcCodes, ddsColumn, currentContextID, currency);
                        }
                    }
                }
                watch.Stop();
                _logger.Info($"Executed ETL for table {entry.Key.TableCode.Code} in {watch.Elapsed}.");
            }
        }

        private void ExecuteLoadQuery(
            int reportID,
            Report report,
            DimensionMappingHelper dimensionMappingHelper,
            IDatabase targetDatabase,
            IDDSStructure ddsStructure,
            IDDSRow ddsRow,
            IReadOnlyDictionary<RCCodeETL.RCCode, int> rcCodes,
            IDDSFactColumn ddsColumn,
            int currentContextID,
            string currency)
        {

            // The dictionary indexers here throw KeyNotFoundException when the report's date,
            // entity or module was not loaded by the dimension ETLs.
            var dateID = dimensionMappingHelper.Dates[report.ReportDateTime];
            // Single throws when no loaded table has this code as its name, or when more than one
            // does across groups, since the match ignores the table group.
            var tableID = dimensionMappingHelper.Tables.Single(x => x.Key.TableName == ddsStructure.TableCode.Code).Value;
            // Matches on the raw, unprefixed codes that RCCodeETL keeps as keys. Single throws if
            // the codes are missing or appear on more than one fact column.
            var rcCodeID = rcCodes.Single(x => x.Key.RowCode == ddsColumn.DDSRCCode.RowCode && x.Key.ColumnCode == ddsColumn.DDSRCCode.ColumnCode && x.Key.PageCode == ddsColumn.DDSRCCode.SheetCode).Value;
            var entityIdentifierID = dimensionMappingHelper.EntityIdentifiers[report.ReportEntityIdentifier];
            var moduleID = dimensionMappingHelper.Modules[report.ReportModule];
            var value = ddsRow[ddsColumn.ColumnName];
            var unit = _unitResolverHelper.GetUnitForFact(ddsColumn, currency);

            // Arguments follow the column order of INSERT_FACT_QUERY. Value and decimals are both
            // derived from the same raw cell through GetValue and GetFactDecimal.
            targetDatabase.ExecuteNonQuery(
                INSERT_FACT_QUERY,
                dateID,
                tableID,
                rcCodeID,
                reportID,
                entityIdentifierID,
                moduleID,
                currentContextID,
                GetValue(ddsColumn, value),
                unit,
                GetFactDecimal(ddsColumn, value));

        }
    }
}
