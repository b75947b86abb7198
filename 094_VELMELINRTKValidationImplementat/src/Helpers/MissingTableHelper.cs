using VELMELIN.DAL.Connector;
using System;

namespace VELMELIN.RTK.Validation.Implementation.Helpers
{
    /// <summary>
    /// This class handles the creation of missing tables due to lack of programmatically support in embedded database code.
    /// </summary>
    public class MissingTableHelper
    {
        /// <summary>
        /// Creates the instance reference indicator table.
        /// </summary>
        /// <param name="database">The database.</param>
        public void CreateInstanceReferenceIndicatorTable(IDatabase database)
        {
            // The UNIQUE pair allows at most one referenced instance per main instance and
            // reference indicator.
            ExecuteAndCommit(database, "dInstanceReferenceIndicator", "CREATE TABLE IF NOT EXISTS [Data].dInstanceReferenceIndicator (MainInstanceID INTEGER REFERENCES dInstance (InstanceID) ON DELETE CASCADE ON UPDATE CASCADE, ReferencedInstanceID INTEGER REFERENCES dInstance (InstanceID) ON DELETE CASCADE ON UPDATE CASCADE, ReferenceIndicatorID INTEGER, UNIQUE (MainInstanceID, ReferenceIndicatorID));");
        }

        /// <summary>
        /// Creates the reference indicator table.
        /// </summary>
        /// <param name="database">The database.</param>
        public void CreateReferenceIndicatorTable(IDatabase database)
        {
            ExecuteAndCommit(database, "vReferenceIndicator", "CREATE TABLE IF NOT EXISTS vReferenceIndicator (ID INTEGER PRIMARY KEY AUTOINCREMENT, ReferenceIndicator STRING UNIQUE);");
        }

        /// <summary>
        /// Creates the validation reference indicator table.
        /// </summary>
        /// <param name="database">The database.</param>
        public void CreateValidationReferenceIndicatorTable(IDatabase database)
        {
            ExecuteAndCommit(database, "vValidationReferenceIndicator", "CREATE TABLE IF NOT EXISTS vValidationReferenceIndicator (ValidationID INTEGER REFERENCES vValidationRuleExpressions (ValidationID), ReferenceIndicatorID INTEGER REFERENCES vReferenceIndicator (ID), PRIMARY KEY (ValidationID, ReferenceIndicatorID));");
        }

        /// <summary>
        /// Executes the query when the table cannot be read.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="query">The query.</param>
        private void ExecuteAndCommit(IDatabase database, string tableName, string query)
        {
            // Any exception from the probe, not only a missing table, leads to the create
            // statement. Each statement uses IF NOT EXISTS, so it changes nothing when the table
            // is already there. If it fails too, that exception reaches the caller.
            try
            {
                // This select only checks whether the table can be read, and LIMIT 1 keeps it to
                // one row.
                database.ExecuteNonQuery("SELECT * FROM " + tableName + " LIMIT 1", Array.Empty<object>());
            }
            catch (Exception)
            {
                database.ExecuteNonQuery(query, Array.Empty<object>());
            }
        }
    }
}
