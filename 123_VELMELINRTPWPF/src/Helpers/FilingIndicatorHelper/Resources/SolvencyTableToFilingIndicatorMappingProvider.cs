using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ReportRepository.SQLite.ReportRepository;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper.Resources
{
    /// <summary>
    /// Each table of the report's module carries its own filing indicator, stored under the table's
    /// TableID (its "DB" code), as the filing indicator repository reads it.
    /// </summary>
    public class SolvencyTableToFilingIndicatorMappingProvider : ITableToFilingIndicatorMappingProvider
    {
        private readonly IDatabase _database;

        public SolvencyTableToFilingIndicatorMappingProvider(IDatabase database)
        {
            _database = database;
        }

        public Dictionary<ICode, int> GetTableToFilingIndicatorMapping(int instanceID)
        {
            // The DPM repositories come from the container registered for this database.
            var serviceLocatorHelper = new ServiceLocatorHelper();
            var report = new SQLiteReportRepository(_database, serviceLocatorHelper.GetInstance<IModuleRepository>())
                .GetAllReports()
                .Single(x => x.InstanceID == instanceID);

            // The keys are built as the table list builds a table's code, so a table manager's
            // TableCode finds its entry.
            return serviceLocatorHelper.GetInstance<ITableRepository>()
                .GetModuleTables(report.Module.Code)
                .ToDictionary(table => (ICode)new Code(table.Code), table => Convert.ToInt32(table.ExternalCodes["DB"]));
        }
    }
}
