/*
 * Implements the report repository over an SQLite database by handing each call to a fresh
 * DReportRepositoryHelper, together with the database and module repository given to the
 * constructor. The helper holds only constant query strings and keeps no state between calls, so
 * creating one per call has no side effect.
 */
using System.Collections.Generic;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ReportRepository.SQLite.Helpers;
using log4net;

namespace VELMELIN.RTK.ReportRepository.SQLite.ReportRepository
{
    public class SQLiteReportRepository : IReportRepository
    {
        private readonly IModuleRepository _moduleRepository;
        private readonly IDatabase _database;
        private ILog _logger = LogManager.GetLogger(typeof(SQLiteReportRepository));

        public SQLiteReportRepository(IDatabase database, IModuleRepository moduleRepository)
        {
            _database = database;
            _moduleRepository = moduleRepository;
        }
        
        public IReport CreateNewReport(IReport report)
        {
            return new DReportRepositoryHelper().CreateNewReportInDatabase(_database, report);
        }

        public IReport DeleteReport(IReport report)
        {
            return new DReportRepositoryHelper().DeleteReportInDatabase(_database, report);
        }

        /// <summary>
        /// Returns a lazy sequence: no query runs until it is enumerated, and each enumeration
        /// queries the database again.
        /// </summary>
        public IEnumerable<IReport> GetAllReports()
        {
            return new DReportRepositoryHelper().GetAllReportsFromDatabase(_database, _moduleRepository);
        }

        public IReport UpdateReport(IReport report)
        {
            return new DReportRepositoryHelper().UpdateReportInDatabase(_database, report);
        }
    }
}
