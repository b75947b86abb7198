using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers
{
    public class DatabaseTablePreperer : IDatabaseTablePreperer
    {
        private readonly ILogger _logger;

        private const string GET_TABLE_COLUMNS_QUERY = "pragma table_info('{0}');";

        /// <summary>
        /// Rows with IsOpenAxis = 1 get OptionalKey = 0; all other rows keep NULL in the new
        /// column.
        /// </summary>
        private const string ALTER_MAXIS_QUERY = @"
ALTER TABLE {0}.mAxis ADD COLUMN OptionalKey BOOLEAN;
UPDATE {0}.mAxis SET OptionalKey = 0 WHERE IsOpenAxis = 1;
";
        private const string ALTER_CONCEPT_TRANSLATION_QUERY = @"
PRAGMA foreign_keys = 'OFF';

BEGIN;

DROP TABLE IF EXISTS {0}.mConceptTranslation_new;

CREATE TABLE {0}.mConceptTranslation_new (
    ConceptID  INTEGER,
    LanguageID INTEGER,
    Text       TEXT,
    Role       TEXT,
    PRIMARY KEY (
        ConceptID,
        LanguageID
    ),
    FOREIGN KEY (
        ConceptID
    )
    REFERENCES mConcept (ConceptID),
    FOREIGN KEY (
        LanguageID
    )
    REFERENCES mLanguage (LanguageID) 
);

INSERT INTO mConceptTranslation_new SELECT  ConceptID,
                                           LanguageID,
                                           Text,
                                           Role
                                      FROM mConceptTranslation;

DROP TABLE mConceptTranslation;

ALTER TABLE mConceptTranslation_new RENAME TO mConceptTranslation;

COMMIT; 

PRAGMA foreign_keys = 'ON';
";
        /// <summary>
        /// Adding a column that already exists raises a DbException, which FillNullLabelRoles
        /// catches, so this step can be run again.
        /// </summary>
        private const string FILL_ROLE_COLUMN_QUERY = @"
ALTER TABLE {0}.mConceptTranslation ADD COLUMN Role TEXT; ";
        private const string FILL_NULL_ROLE_QUERY = @"
UPDATE {0}.mConceptTranslation SET Role = 'label' WHERE Role IS NULL;";


        public DatabaseTablePreperer(ILogger<DatabaseTablePreperer> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Order matters: the rebuild's INSERT selects Role from the old table, so Role must exist
        /// and be filled first.
        /// </summary>
        public void UpdateLabelTable(IDbConnection dbConnection, string schema)
        {
            FillNullLabelRoles(dbConnection, schema);
            UpdateTable(dbConnection, "mConceptTranslation", typeof(ColumnNames.Label), string.Format(ALTER_CONCEPT_TRANSLATION_QUERY, schema));
        }

        public void UpdateAxisTable(IDbConnection dbConnection, string schema)
        {
            UpdateTable(dbConnection, "mAxis", typeof(ColumnNames.Axis), string.Format(ALTER_MAXIS_QUERY, schema));
        }

        /// <summary>
        /// The two steps use separate try blocks so NULL roles are still set to 'label' when the
        /// ALTER fails because Role already exists.
        /// </summary>
        private void FillNullLabelRoles(IDbConnection dbConnection, string schema)
        {
            try
            {
                using (IDbCommand sqliteCommand = dbConnection.CreateCommand())
                {
                    sqliteCommand.CommandText = string.Format(FILL_ROLE_COLUMN_QUERY, schema);
                    sqliteCommand.ExecuteNonQuery();
                }
                if (_logger.IsEnabled(LogLevel.Debug)) _logger.LogDebug("Added 'Role' column to " + schema + ".");
            }
            catch (DbException e)
            {
                if (_logger.IsEnabled(LogLevel.Debug)) _logger.LogDebug(e, "Unable to fill default label role value in table " + schema + ".");
            }
            try
            {
                using (IDbCommand sqliteCommand = dbConnection.CreateCommand())
                {
                    sqliteCommand.CommandText = string.Format(FILL_NULL_ROLE_QUERY, schema);
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            catch (DbException e)
            {
                if (_logger.IsEnabled(LogLevel.Debug)) _logger.LogDebug(e, "Unable to fill default label role value in table " + schema + ".");
            }

        }

        /// <summary>
        /// The public static string fields of requiredColumns name the expected columns. Any
        /// DbException is only logged, so callers are not told that an update failed.
        /// </summary>
        public void UpdateTable(IDbConnection dbConnection, string tableName, Type requiredColumns, string alterQuery)
        {
            try
            {
                if (CheckTableUpdateRequired(dbConnection, tableName, GetaTableRequiredColumns(requiredColumns)))
                {
                    using (IDbCommand sqliteCommand = dbConnection.CreateCommand())
                    {
                        sqliteCommand.CommandText = alterQuery;
                        sqliteCommand.ExecuteNonQuery();
                    }
                    if (_logger.IsEnabled(LogLevel.Debug)) _logger.LogDebug(tableName + " table structure has been updated.");
                }
                else
                {
                    if (_logger.IsEnabled(LogLevel.Debug)) _logger.LogDebug(tableName + " table is already up-to-date.");
                }
            }
            catch (DbException e)
            {
                if (_logger.IsEnabled(LogLevel.Debug)) _logger.LogDebug(e, "Unable to update " + tableName + " table structure.");
                // Only the rebuild script turns foreign keys off; if it fails partway, a
                // transaction may still be open and foreign keys disabled.
                if (alterQuery?.Contains("PRAGMA foreign_keys = 'OFF'") == true) RestoreAfterRebuild(dbConnection);
            }
        }

        public bool CheckTableUpdateRequired(IDbConnection dbConnection, string tableName, IEnumerable<string> reqiredColumns)
        {
            if (_logger.IsEnabled(LogLevel.Debug)) _logger.LogDebug("Check if " + tableName + " update is required.");
            IDbCommand sqliteCommand = dbConnection.CreateCommand();
            // Only the bare table name is checked, with no schema prefix.
            sqliteCommand.CommandText = string.Format(GET_TABLE_COLUMNS_QUERY, tableName?.Replace("'", "''"));
            return !CheckColumnExists(sqliteCommand, reqiredColumns);
        }

        /// <summary>
        /// Returns true only when the table's column names, sorted, exactly equal the required
        /// names, sorted. For example, a table with ConceptID, LanguageID and Text checked against
        /// those three plus Role gives false, so an update is required. An extra column also gives
        /// false.
        /// </summary>
        public bool CheckColumnExists(IDbCommand command, IEnumerable<string> requiredColumns)
        {
            var columns = new List<string>();
            int ordinal;
            using (var reader = command.ExecuteReader())
            {
                ordinal = reader.GetOrdinal("name");
                while (reader.Read())
                {
                    columns.Add(reader.GetString(ordinal));
                }
            }
            return columns.OrderBy(x => x).SequenceEqual(requiredColumns.OrderBy(x => x));
        }

        private void RestoreAfterRebuild(IDbConnection dbConnection)
        {
            // Each statement runs on its own, so if ROLLBACK fails because no transaction is open,
            // foreign keys are still turned back on.
            foreach (var statement in new[] { "ROLLBACK;", "PRAGMA foreign_keys = 'ON';" })
            {
                try
                {
                    using (IDbCommand sqliteCommand = dbConnection.CreateCommand())
                    {
                        sqliteCommand.CommandText = statement;
                        sqliteCommand.ExecuteNonQuery();
                    }
                }
                catch (DbException e)
                {
                    if (_logger.IsEnabled(LogLevel.Debug)) _logger.LogDebug(e, "Unable to run " + statement);
                }
            }
        }

        /// <summary>
        /// Any public static field that is not a string yields null through the as cast, and that
        /// null then takes part in the comparison.
        /// </summary>
        private IEnumerable<string> GetaTableRequiredColumns(Type table)
        {
            var fi = table.GetFields(BindingFlags.Static | BindingFlags.Public);
            return fi.Select(x => x.GetValue(null) as string);
        }
    }
}
