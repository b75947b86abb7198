/*
 * Reads, writes and deletes dFilingIndicator rows for one instance, keyed by instance ID and a
 * table ID taken from the table's "DB" external code, and returns new FilingIndicator models
 * describing the state after each change.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.FilingIndicatorRepository.SQLite.Helpers
{
    internal class DFilingIndicatorHelper
    {
        /// <summary>
        /// Rows are streamed lazily: the reader stays open until enumeration ends or is abandoned,
        /// and the query runs again on each enumeration.
        /// </summary>
        public IEnumerable<DatabaseFilingIndicator> GetFilingIndicatorsFromDatabase(IDatabase database, int instanceID)
        {
            using (var reader = database.ExecuteReader($"SELECT fi.TableID, fi.Filed FROM dFilingIndicator fi WHERE fi.InstanceID = ?;", instanceID))
            {
                while (reader.Read())
                {
                    int tableID = reader.GetInt32(0);
                    bool filed = reader.GetBoolean(1);

                    yield return new DatabaseFilingIndicator(tableID, filed);
                }
            }
        }

        public IFilingIndicator DeleteFilingIndicator(IDatabase database, int instanceID, IFilingIndicator filingIndicator)
        {
            // Convert.ToInt32 throws if the "DB" code is not numeric; if no row matches, nothing
            // is deleted.
            database.ExecuteNonQuery("DELETE FROM dFilingIndicator WHERE InstanceID = ? AND TableID = ?;", instanceID, Convert.ToInt32(filingIndicator.Table.ExternalCodes["DB"]));

            // The returned indicator is neither reported nor filed, matching the removed row.
            return new Models.FilingIndicator(filingIndicator.XBRLFilingIndicator, false, false, filingIndicator.Table);
        }

        public IFilingIndicator UpdateFilingIndicator(IDatabase database, int instanceID, IFilingIndicator filingIndicator)
        {
            var tableID = Convert.ToInt32(filingIndicator.Table.ExternalCodes["DB"]);

            // This is an upsert: Any stops at the first matching row, so an existing row is
            // updated and a missing one is inserted.
            if (GetFilingIndicatorsFromDatabase(database, instanceID).Any(x => x.TableID == tableID))
            {
                database.ExecuteNonQuery("UPDATE dFilingIndicator SET Filed = ? WHERE InstanceID = ? AND TableID = ?;", filingIndicator.IsFiled, instanceID, tableID);
            }
            else
            {
                database.ExecuteNonQuery("INSERT INTO dFilingIndicator (InstanceID, TableID, Filed) VALUES (?, ?, ?);", instanceID, tableID, filingIndicator.IsFiled);
            }

            return new Models.FilingIndicator(filingIndicator.XBRLFilingIndicator, true, filingIndicator.IsFiled, filingIndicator.Table);
        }
    }
}
