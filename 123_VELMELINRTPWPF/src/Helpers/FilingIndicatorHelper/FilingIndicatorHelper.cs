using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper.Interface;
using System;
using System.Data;

namespace VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper
{
    /// <summary>
    /// Keeps a report's filing indicator of a table in step with the table's data: after a save the
    /// table is filed when the report has rows in it, and not reported when it has none.
    /// </summary>
    public class FilingIndicatorHelper
    {
        private readonly IDatabase _database;
        private readonly ITableToFilingIndicatorMappingProvider _mappingProvider;

        public FilingIndicatorHelper(IDatabase database, ITableToFilingIndicatorMappingProvider mappingProvider)
        {
            _database = database;
            _mappingProvider = mappingProvider;
        }

        public void RecreateFilingIndicatorForTable(int instanceID, ICode tableCode)
        {
            // The mapping gives the TableID the indicator is stored under; the table's data lines
            // are in T__{TableID}__C, one per row, with the report in INSTANCE.
            int tableID = _mappingProvider.GetTableToFilingIndicatorMapping(instanceID)[tableCode];

            bool hasData;
            using (IDataReader reader = _database.ExecuteReader(string.Format(FilingIndicatorQueryProvider.COUNT_INSTANCE_IN_CRT, $"T__{tableID}__C"), instanceID))
            {
                // The query groups by instance, so a report without rows gives no row at all.
                hasData = reader.Read() && Convert.ToInt32(reader[0]) > 0;
            }

            _database.ExecuteNonQuery(FilingIndicatorQueryProvider.DELETE_OLD_FILING_INDICATORS_FOR_INSTANCE_AND_TABLE, instanceID, tableID);

            if (hasData)
            {
                _database.ExecuteNonQuery(FilingIndicatorQueryProvider.ADD_NEW_FILING_INDICATOR, instanceID, tableID);
            }
        }
    }
}
