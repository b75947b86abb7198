/*
 * Inserts each report name into the report dimension table and pairs the report with the row ID
 * the database assigned to it. Inserts happen lazily, one per item the caller pulls.
 */
using System.Collections.Generic;
using System.Data;
using VELMELIN.DAL.Connector;
using log4net;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ReportETLs
{
    class ReportLoader
    {
        /// <summary>
        /// The insert and last_insert_rowid() run as one command, so the generated key of this
        /// insert comes back as the single result row.
        /// </summary>
        private const string INSERT_TARGET_QUERY = "INSERT INTO Dim_Report (Report_name) VALUES (?); SELECT last_insert_rowid();";
        
        private readonly ILog _logger;

        public ReportLoader()
        {
            _logger = LogManager.GetLogger(GetType());
        }
        
        /// <summary>
        /// Nothing is inserted until the result is enumerated. Enumerating it twice would insert
        /// every report again.
        /// </summary>
        public IEnumerable<KeyValuePair<Report, int>> LoadReports(IEnumerable<Report> reports, IDatabase targetDatabase)
        {
            foreach (var report in reports)
            {
                using (var reader = targetDatabase.ExecuteReader(INSERT_TARGET_QUERY, report.ReportName))
                {
                    // The return value of Read is not checked, so the code relies on the SELECT
                    // always yielding one row.
                    reader.Read();
                    var reportID = reader.GetInt32(0);

                    if (_logger.IsDebugEnabled)
                    {
                        _logger.DebugFormat("Load report {0} with ID {1}", report, reportID);
                    }
                    
                    yield return new KeyValuePair<Report, int>(report, reportID);
                }
            }
        }
    }
}
