using System;
using System.Data;

namespace VELMELIN.Particles.Validation.Engine.Helpers
{
    /// <summary>
    /// This class adds any potentially missing tables.
    /// </summary>
    public sealed class MissingTableHelper : IMissingTableHelper
    {
        /// <summary>
        /// The method to create the instance reference indicator table when a review does not contain this table.
        /// </summary>
        /// <param name="database">The database that should contain the table.</param>
        public void CreateInstanceReferenceIndicatorTable(IDbConnection database) =>
            ExecuteAndCommit(
                database,
                "dInstanceReferenceIndicator",
                "CREATE TABLE IF NOT EXISTS dInstanceReferenceIndicator (MainInstanceID INTEGER REFERENCES dInstance (InstanceID) ON DELETE CASCADE ON UPDATE CASCADE, ReferencedInstanceID INTEGER REFERENCES dInstance (InstanceID) ON DELETE CASCADE ON UPDATE CASCADE, ReferenceIndicatorID INTEGER, UNIQUE (MainInstanceID, ReferenceIndicatorID));");

        /// <summary>
        /// The method to create the reference indicator table when a review does not contain this table.
        /// </summary>
        /// <param name="database">The database that should contain the table.</param>
        public void CreateReferenceIndicatorTable(IDbConnection database) =>
            ExecuteAndCommit(
                database,
                "vReferenceIndicator",
                "CREATE TABLE IF NOT EXISTS vReferenceIndicator (ID INTEGER PRIMARY KEY AUTOINCREMENT, ReferenceIndicator STRING UNIQUE);");

        /// <summary>
        /// The method to create the validation reference indicator table when a review does not contain this table.
        /// </summary>
        /// <param name="database">The database that should contain the table.</param>
        public void CreateValidationReferenceIndicatorTable(IDbConnection database) =>
            ExecuteAndCommit(
                database,
                "vValidationReferenceIndicator",
                "CREATE TABLE IF NOT EXISTS vValidationReferenceIndicator (ValidationID INTEGER REFERENCES vValidationRuleExpressions (ValidationID), ReferenceIndicatorID INTEGER REFERENCES vReferenceIndicator (ID), PRIMARY KEY (ValidationID, ReferenceIndicatorID));");

        /// <summary>
        /// Creates the table from the query only when probing it by name fails.
        /// </summary>
        private static void ExecuteAndCommit(IDbConnection database, string tableName, string query)
        {
            try
            {
                // Only whether this throws matters; rows are discarded, so an existing empty table
                // counts as present. LIMIT 1 keeps the probe to at most one row.
                DatabaseConnectionHelper.ExecuteNonQuery(database, "SELECT * FROM " + tableName + " LIMIT 1;");
            }
            catch (Exception)
            {
                // Any failure of the probe, not only a missing table, leads here; the IF NOT
                // EXISTS clause keeps this from failing on a table that already exists. Errors
                // from the create itself reach the caller.
                DatabaseConnectionHelper.ExecuteNonQuery(database, query);
            }
        }
    }
}
