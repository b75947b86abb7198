/*
 * Lists filing indicators for a report by combining the module's tables from the table repository
 * with the rows stored for the report's instance. Module tables with a stored row become reported
 * indicators, and the rest become unreported, unfiled ones. Changes go to the helper as an upsert
 * or a delete, depending on IsReported.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Helpers;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Models;
using VELMELIN.RTK.ReportRepository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.FilingIndicatorRepository.SQLite.Repositories
{
    public class SQLiteFilingIndicatorRepository : IFilingIndicatorRepository
    {
        private readonly IDatabase _database;
        private readonly ITableRepository _tableRepository;

        public SQLiteFilingIndicatorRepository(IDatabase database, ITableRepository tableRepository)
        {
            _database = database;
            _tableRepository = tableRepository;
        }

        public IEnumerable<IFilingIndicator> GetFilingIndicatorsForReport(IReport report)
        {
            /* Get all tables for module */
            var moduleTables = _tableRepository.GetModuleTables(report.Module.Code);

            /* Get all filing indicators with tables */
            var databaseFilingIndicators = new DFilingIndicatorHelper().GetFilingIndicatorsFromDatabase(_database, report.InstanceID).Where(x => moduleTables.Any(y => y.ExternalCodes["DB"] == x.TableID.ToString()));
            // Rows are matched to tables by comparing the "DB" code string with
            // TableID.ToString(), so ID 42 matches "42" but not "042". Single throws if two module
            // tables share one code. Both queries are lazy and read the database again whenever
            // they are enumerated.
            var result = databaseFilingIndicators.Select(x => x.GetFilingIndicator(moduleTables.Single(y => y.ExternalCodes["DB"] == x.TableID.ToString())));

            /* Get all tables without filing indicators */
            var filingIndicators = moduleTables.Except(result.Select(x => x.Table)).Select(x => new Models.FilingIndicator(x.ExternalCodes["FI"], false, false, x));

            /* Result */
            return result.Concat(filingIndicators).OrderBy(x => x.XBRLFilingIndicator);
        }

        public IFilingIndicator SetFilingIndicator(IReport report, IFilingIndicator filingIndicator)
        {
            // IsReported alone chooses between the two actions; IsFiled is used only by the
            // upsert.
            if (filingIndicator.IsReported)
            {
                /* Update or insert filing indicator */
                return new DFilingIndicatorHelper().UpdateFilingIndicator(_database, report.InstanceID, filingIndicator);
            }
            else
            {
                /* Delete filing indicator */
                return new DFilingIndicatorHelper().DeleteFilingIndicator(_database, report.InstanceID, filingIndicator);
            }
        }
    }
}
