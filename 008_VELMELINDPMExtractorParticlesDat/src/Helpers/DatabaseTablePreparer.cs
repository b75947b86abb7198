using System.Data;
using System.Data.Common;
using System.Reflection;
using VELMELIN.DPM.Common.DatabaseHelpers;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public class DatabaseTablePreparer : IDatabaseTablePreparer
{
    private readonly ILogger _logger;

    /// <summary>
    /// Returns one row per column of the named table, and CheckColumnExists reads the name field of
    /// each row. The placeholder receives only the table name, not a schema.
    /// </summary>
    private const string GET_TABLE_COLUMNS_QUERY = "pragma table_info('{0}');";

    /// <summary>
    /// ADD COLUMN leaves OptionalKey NULL on existing rows, and the UPDATE then sets 0 only where
    /// IsOpenAxis = 1. Both statements go to the database in a single command.
    /// </summary>
    private const string ALTER_MAXIS_QUERY = """

                                             ALTER TABLE {0}.mAxis ADD COLUMN OptionalKey BOOLEAN;
                                             UPDATE {0}.mAxis SET OptionalKey = 0 WHERE IsOpenAxis = 1;

                                             """;

    private const string ALTER_CONCEPT_TRANSLATION_QUERY = """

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

                                                           """;

    /// <summary>
    /// Adds Role; if the column already exists the ALTER fails and only the update below runs.
    /// </summary>
    private const string FILL_ROLE_COLUMN_QUERY = """

                                                  ALTER TABLE {0}.mConceptTranslation ADD COLUMN Role TEXT; 
                                                  """;

    /// <summary>
    /// Defaults every empty Role to 'label'.
    /// </summary>
    private const string FILL_NULL_ROLE_QUERY = """

                                                UPDATE {0}.mConceptTranslation SET Role = 'label' WHERE Role IS NULL;
                                                """;

    /// <summary>
    /// This runs only when the column check reports a mismatch. If TableCSV already exists, SQLite
    /// rejects the ALTER and UpdateTable logs the DbException.
    /// </summary>
    private const string ALTER_MTABLE_QUERY = """

                                              ALTER TABLE {0}.mTable ADD COLUMN TableCSV BLOB;
                                              """;

    /// <summary>
    /// This runs only when the column check reports a mismatch. If ModuleCSV already exists, the
    /// ALTER fails and the error is only logged.
    /// </summary>
    private const string ALTER_MMODULE_QUERY = """

                                               ALTER TABLE {0}.mModule ADD COLUMN ModuleCSV BLOB;
                                               """;

    /// <summary>
    /// Each release code is unique per owner, and deleting or renumbering an owner cascades to its
    /// releases.
    /// </summary>
    private const string TRY_CREATE_RELEASE_TABLE = """
        CREATE TABLE IF NOT EXISTS {0}.mRelease (
            Id      INTEGER PRIMARY KEY AUTOINCREMENT,
            Code    TEXT    NOT NULL,
            OwnerID INTEGER REFERENCES mOwner (OwnerID) ON DELETE CASCADE
                                                              ON UPDATE CASCADE,
            UNIQUE (
                Code,
                OwnerID
            )
        );
        
        """;
    /// <summary>
    /// The composite key keeps a concept from being linked twice to the same release. Deleting
    /// either side removes the link.
    /// </summary>
    private const string TRY_CREATE_CONCEPT_TO_RELEASE_TABLE = """
        CREATE TABLE IF NOT EXISTS {0}.mConceptToRelease (
            ConceptId INTEGER REFERENCES mConcept (ConceptID) ON DELETE CASCADE
                                                              ON UPDATE CASCADE
                              NOT NULL,
            ReleaseId INTEGER REFERENCES mRelease (Id) ON DELETE CASCADE
                                                              ON UPDATE CASCADE
                              NOT NULL,
            PRIMARY KEY (
                ConceptId,
                ReleaseId
            )
        );
        
        """;

    /// <summary>
    /// ModuleId is the primary key, so each module holds at most one schema reference.
    /// </summary>
    private const string TRY_CREATE_MODULE_JSON_SCHEMA_REF_TABLE = """
        CREATE TABLE IF NOT EXISTS {0}.mModuleJsonSchemaRef (
            ModuleId      INTEGER PRIMARY KEY
                                  REFERENCES mModule (ModuleID) ON DELETE CASCADE
                                                              ON UPDATE CASCADE,
            JsonSchemaRef STRING  NOT NULL
        );
        
        """;

    /// <summary>
    /// MatterId has no declared type, so SQLite stores its values as given, with no type
    /// conversion.
    /// </summary>
    private const string TRY_CREATE_CONCEPT_TO_MATTER_ID_TABLE = """
        CREATE TABLE IF NOT EXISTS {0}.mConceptToMatterId (
            MatterId          NOT NULL,
            ConceptId INTEGER REFERENCES mConcept (ConceptID) ON DELETE CASCADE
                                                              ON UPDATE CASCADE
                              NOT NULL,
            PRIMARY KEY (
                MatterId,
                ConceptId
            )
        );
        
        """;

    public DatabaseTablePreparer(ILogger<DatabaseTablePreparer> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Role is added and filled before the column check runs. As a result, the rebuild runs only
    /// when other columns still differ from ColumnNames.Label, and the rows it copies already carry
    /// 'label' instead of NULL.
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

    public void UpdateModulesTable(IDbConnection dbConnection, string schema)
    {
        UpdateTable(dbConnection, "mModule", typeof(ColumnNames.Module), string.Format(ALTER_MMODULE_QUERY, schema));
    }

    public void UpdateDatabaseTableOfReportingTables(IDbConnection dbConnection, string schema)
    {
        UpdateTable(dbConnection, "mTable", typeof(ColumnNames.Table), string.Format(ALTER_MTABLE_QUERY, schema));
    }

    /// <summary>
    /// Each statement has its own try block, so the UPDATE still runs after the ALTER fails. Both
    /// failures are logged only at Debug level.
    /// </summary>
    private void FillNullLabelRoles(IDbConnection dbConnection, string schema)
    {
        try
        {
            using IDbCommand command = dbConnection.CreateCommand();
            command.CommandText = string.Format(FILL_ROLE_COLUMN_QUERY, schema);
            command.ExecuteNonQuery();

            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug($"Added 'Role' column to {schema}.");
        }
        catch (DbException e)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug(e, $"Unable to fill default label role value in table {schema}.");
        }

        try
        {
            using IDbCommand command = dbConnection.CreateCommand();
            command.CommandText = string.Format(FILL_NULL_ROLE_QUERY, schema);
            command.ExecuteNonQuery();
        }
        catch (DbException e)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug(e, $"Unable to fill default label role value in table {schema}.");
        }
    }

    public void UpdateTable(IDbConnection dbConnection, string tableName, Type requiredColumns, string alterQuery)
    {
        try
        {
            if (CheckTableUpdateRequired(dbConnection, tableName, GetTableRequiredColumns(requiredColumns)))
            {
                using IDbCommand command = dbConnection.CreateCommand();
                command.CommandText = alterQuery;
                command.ExecuteNonQuery();
                if (_logger.IsEnabled(LogLevel.Debug))
                    _logger.LogDebug($"{tableName} table structure has been updated.");
            }
            else if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug($"{tableName} table is already up-to-date.");
        }
        catch (DbException e)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug(e, $"Unable to update {tableName} table structure.");
            // A rebuild script that stops after BEGIN leaves its transaction open and foreign keys off.
            if (alterQuery.Contains("PRAGMA foreign_keys = 'OFF'"))
                RestoreAfterRebuild(dbConnection);
        }
    }

    private void RestoreAfterRebuild(IDbConnection dbConnection)
    {
        foreach (var statement in new[] { "ROLLBACK;", "PRAGMA foreign_keys = 'ON';" })
        {
            try
            {
                using IDbCommand command = dbConnection.CreateCommand();
                command.CommandText = statement;
                command.ExecuteNonQuery();
            }
            catch (DbException e)
            {
                if (_logger.IsEnabled(LogLevel.Debug))
                    _logger.LogDebug(e, $"Unable to run {statement}");
            }
        }
    }

    public bool CheckTableUpdateRequired(IDbConnection dbConnection, string tableName, IEnumerable<string> requiredColumns)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug($"Check if {tableName} update is required.");

        using IDbCommand command = dbConnection.CreateCommand();
        // Single quotes are doubled so the name stays one SQL literal; for example, a'b becomes
        // 'a''b'. A null name formats as '', which names no table.
        command.CommandText = string.Format(GET_TABLE_COLUMNS_QUERY, tableName?.Replace("'", "''"));

        // An update is required exactly when the live columns and the required columns are not the
        // same set.
        return !CheckColumnExists(command, requiredColumns);
    }

    /// <summary>
    /// Returns true only when both lists hold the same names the same number of times; extra,
    /// missing or differently cased names give false. For example, live {ConceptID, LanguageID,
    /// Text, Role, Extra} against required {ConceptID, LanguageID, Role, Text} differ in length, so
    /// the result is false and the alter script runs. The command runs here, and the reader is
    /// disposed on return.
    /// </summary>
    public bool CheckColumnExists(IDbCommand command, IEnumerable<string> requiredColumns)
    {
        List<string> columnNames = new List<string>();

        using IDataReader header = command.ExecuteReader();
        int nameOrdinal = header.GetOrdinal("name");

        while (header.Read())
        {
            columnNames.Add(header.GetString(nameOrdinal));
        }

        return columnNames.OrderBy(x => x).SequenceEqual(requiredColumns.OrderBy(x => x));
    }

    private IEnumerable<string> GetTableRequiredColumns(Type table)
    {
        // Const fields are public and static, so they are included. The `as string` cast turns any
        // non-string field into null, and null never matches a column name.
        FieldInfo[] fieldInfos = table.GetFields(BindingFlags.Public | BindingFlags.Static);
        return fieldInfos.Select(x => x.GetValue(null) as string)!;
    }

    public void TryCreateReleaseTable(IDbConnection dbConnection, string schema)
    {
        TryCreateTable(dbConnection, TRY_CREATE_RELEASE_TABLE, schema);
    }
    public void TryCreateConceptToReleaseTable(IDbConnection dbConnection, string schema)
    {
        TryCreateTable(dbConnection, TRY_CREATE_CONCEPT_TO_RELEASE_TABLE, schema);
    }
    public void TryCreateModuleJsonSchemaRefTable(IDbConnection dbConnection, string schema)
    {
        TryCreateTable(dbConnection, TRY_CREATE_MODULE_JSON_SCHEMA_REF_TABLE, schema);
    }
    public void TryCreateConceptToMatterIdTable(IDbConnection dbConnection, string schema)
    {
        TryCreateTable(dbConnection, TRY_CREATE_CONCEPT_TO_MATTER_ID_TABLE, schema);
    }

    /// <summary>
    /// Catches every exception, not only DbException, and logs it at Warning level. Because the
    /// scripts use IF NOT EXISTS, calling this again on an existing table does nothing.
    /// </summary>
    private void TryCreateTable(IDbConnection dbConnection, string query, string schema)
    {
        try
        {
            using IDbCommand command = dbConnection.CreateCommand();
            command.CommandText = string.Format(query, schema);
            command.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            if (_logger.IsEnabled(LogLevel.Warning))
                _logger.LogWarning(e, $"Unable to create table due to exception.");
        }
    }
}
