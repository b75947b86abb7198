/*
 * Prepares an SQLite database for extraction in one pass, skipping any call after the first
 * success. It reads every table and view with its schema, turns a namespace view into a real
 * table, and rebuilds a member-to-currency mapping table from its view. It then lets
 * IDatabaseTablePreparer adjust or add tables, and creates plain and unique indexes. Each
 * statement is built as a command and passed to ExecuteAndDispose, which runs it only when its
 * target table or view exists in the resolved schema. Tables that the mapping does not know
 * resolve to "main".
 */
using System.Data;
using VELMELIN.DPM.Common.DatabaseHelpers;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public class DatabasePreparer : IDatabasePreparer
{
    /// <summary>
    /// Shared prefix for index names built by GetIndexName and GetUniqueIndexName.
    /// </summary>
    private const string INDEX_PREFIX = "velmelin";
    /// <summary>
    /// Fallback schema used by ResolveSchema for any table that is missing from the schema mapping.
    /// </summary>
    private const string MAIN_SCHEMA = "main";
    /// <summary>
    /// Returns one row per table or view across all attached schemas, with the schema in column 0
    /// and the name in column 1, as read by GetTablesToSchemaMapping.
    /// </summary>
    private const string DESCRIBE_DATABASE_QUERY = "PRAGMA table_list;";
    /// <summary>
    /// {0} is the schema-qualified index name and {1} the bare table name; SQLite looks up that
    /// table in the index's schema. IF NOT EXISTS turns a repeated run into a no-op.
    /// </summary>
    private const string INDEX_QUERY = "CREATE INDEX IF NOT EXISTS {0} ON {1}({2})";
    /// <summary>
    /// Same shape as INDEX_QUERY, but SQLite refuses to build it when existing rows already repeat
    /// the key, and that error is not caught here.
    /// </summary>
    private const string UNIQUE_INDEX_QUERY = "CREATE UNIQUE INDEX IF NOT EXISTS {0} ON {1}({2})";
    /// <summary>
    /// Copies the view's rows into a new table only once; if the table already exists it is left
    /// unchanged and is not refreshed from the view.
    /// </summary>
    private const string CONVERT_VIEW_QUERY = "CREATE TABLE IF NOT EXISTS {0} AS SELECT * FROM {1}";

    private readonly IDatabaseTablePreparer _databaseTablePreparer;
    private readonly IDbConnection _dbConnection;
    private readonly ILogger _logger;

    /// <summary>
    /// Set only after every step of Prepare has finished, so an exception part-way leaves it false
    /// and the next call runs all steps again.
    /// </summary>
    private bool _databasePrepared;

    public DatabasePreparer(IDbConnection dbConnection, IDatabaseTablePreparer databaseTablePreparer, ILogger<DatabasePreparer> logger)
    {
        _dbConnection = dbConnection;
        _databaseTablePreparer = databaseTablePreparer;
        _logger = logger;
    }

    /// <summary>
    /// Steps run in a fixed order: tables are converted, created and filled before the indexes that
    /// target them, because ExecuteAndDispose skips an index whose table does not exist yet.
    /// </summary>
    public void Prepare()
    {
        if (_databasePrepared)
        {
            return;
        }

        if (_logger.IsEnabled(LogLevel.Debug))
        {
            _logger.LogDebug("Converting views to tables, applying indexes on the database");
        }

        // Read once up front, so a table created later in this method resolves through this
        // snapshot, which includes the mConcept normalization and the "main" fallback.
        var tablesToSchemaMapping = GetTablesToSchemaMapping(_dbConnection);

        // There is an SQLite bug where it is not possible to add a FK relation from Table B to Table A, if A is a view.
        // In order to fix it, we will convert certain views to actual tables.
        ExecuteAndDispose(
            ConvertViewCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "vwGetNamespacesPrefixes"), "mGetNamespacesPrefixes", "vwGetNamespacesPrefixes"),
            ResolveSchema(tablesToSchemaMapping, "vwGetNamespacesPrefixes"));

        // The drop and create come before the insert, and both come before the MemberID index
        // further down, which checks that mMemberCurrencyMapping exists.
        CreateMemberCurrencyMappingTable(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mMemberCurrencyMapping"));
        InsertValuesIntoMemberCurrencyMapping(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mMemberCurrencyMapping"));
        // These calls run before the index block so that the indexes on mConceptTranslation,
        // mConceptToRelease and mConceptToMatterId see their tables as they stand after these
        // calls.
        _databaseTablePreparer.UpdateLabelTable(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mConceptTranslation"));
        _databaseTablePreparer.UpdateAxisTable(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mAxis"));
        _databaseTablePreparer.UpdateModulesTable(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mModule"));
        _databaseTablePreparer.UpdateDatabaseTableOfReportingTables(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mTable"));
        // The unique indexes on mConceptToRelease and mConceptToMatterId below are built only if
        // these tables exist by then, so these calls must stay ahead of them.
        _databaseTablePreparer.TryCreateReleaseTable(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mRelease"));
        _databaseTablePreparer.TryCreateConceptToReleaseTable(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mConceptToRelease"));
        _databaseTablePreparer.TryCreateConceptToMatterIdTable(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mConceptToMatterId"));
        _databaseTablePreparer.TryCreateModuleJsonSchemaRefTable(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mModuleJsonSchemaRef"));

        // It is being used only for comparatives, so let's optimize the queries
        ExecuteAndDispose(
            CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mAxis"), "mAxis", nameof(ParticlesDatabase.Axis.IsOpenAxis)),
            ResolveSchema(tablesToSchemaMapping, "mAxis"),
            "mAxis");

        // Single-column and composite indexes get different names, here
        // velmelin_mDimension_DomainID, velmelin_mDimension_IsTypedDimension and
        // velmelin_mDimension_IsTypedDimension_DomainID, so all three are created side by side.
        ExecuteAndDispose(
            CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mDimension"), "mDimension", nameof(ParticlesDatabase.Dimension.DomainID)),
            ResolveSchema(tablesToSchemaMapping, "mDimension"),
            "mDimension");

        ExecuteAndDispose(
            CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mDimension"), "mDimension", nameof(ParticlesDatabase.Dimension.IsTypedDimension)),
            ResolveSchema(tablesToSchemaMapping, "mDimension"),
            "mDimension");

        ExecuteAndDispose(
            CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mDimension"), "mDimension", nameof(ParticlesDatabase.Dimension.IsTypedDimension), nameof(ParticlesDatabase.Dimension.DomainID)),
            ResolveSchema(tablesToSchemaMapping, "mDimension"),
            "mDimension");

        ExecuteAndDispose(
            CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mConceptTranslation"), "mConceptTranslation", nameof(ParticlesDatabase.Label.ConceptID)),
            ResolveSchema(tablesToSchemaMapping, "mConceptTranslation"),
            "mConceptTranslation");

        ExecuteAndDispose(
            CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mMember"), "mMember", nameof(ParticlesDatabase.Member.DomainID), nameof(ParticlesDatabase.Member.IsDefaultMember)),
            ResolveSchema(tablesToSchemaMapping, "mMember"),
            "mMember");

        // The schema is resolved through the view's name, but the existence check and the index
        // target the table filled from that view by InsertValuesIntoMemberCurrencyMapping.
        ExecuteAndDispose(CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "vwMemberCurrencyMapping"), "mMemberCurrencyMapping", nameof(ParticlesDatabase.MemberCurrencyMapping.MemberID)),
            ResolveSchema(tablesToSchemaMapping, "vwMemberCurrencyMapping"),
            "mMemberCurrencyMapping");

        ExecuteAndDispose(CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mMetric"), "mMetric", nameof(ParticlesDatabase.Metric.CorrespondingMemberID)),
            ResolveSchema(tablesToSchemaMapping, "mMetric"),
            "mMetric");
        // Targets the table produced by the view conversion at the start of Prepare; without that
        // step the check fails and the index is skipped.
        ExecuteAndDispose(
           CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "vwGetNamespacesPrefixes"), "mGetNamespacesPrefixes", nameof(ParticlesDatabase.Namespace.Prefix)),
           ResolveSchema(tablesToSchemaMapping, "vwGetNamespacesPrefixes"),
           "mGetNamespacesPrefixes");

        // Improving generate XBRL performance
        ExecuteAndDispose(CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mAxisOrdinate"), "mAxisOrdinate", nameof(ParticlesDatabase.AxisOrdinate.AxisID)),
            ResolveSchema(tablesToSchemaMapping, "mAxisOrdinate"),
            "mAxisOrdinate");
        ExecuteAndDispose(CreateIndexCommand(_dbConnection,
            ResolveSchema(tablesToSchemaMapping, "mAxisOrdinate"),
            "mAxisOrdinate",
            nameof(ParticlesDatabase.AxisOrdinate.ParentOrdinateID)),
            ResolveSchema(tablesToSchemaMapping, "mAxisOrdinate"),
            "mAxisOrdinate");
        ExecuteAndDispose(CreateIndexCommand(_dbConnection,
            ResolveSchema(tablesToSchemaMapping, "mOrdinateCategorisation"),
            "mOrdinateCategorisation",
            nameof(ParticlesDatabase.OrdinateCategorisation.DimensionID),
            nameof(ParticlesDatabase.OrdinateCategorisation.OrdinateID)),
            ResolveSchema(tablesToSchemaMapping, "mOrdinateCategorisation"),
            "mOrdinateCategorisation");
        ExecuteAndDispose(CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mTableCell"), "mTableCell", nameof(ParticlesDatabase.TableCell.TableID)),
            ResolveSchema(tablesToSchemaMapping, "mTableCell"),
            "mTableCell");

        // Improving SQL Export to XBRL
        ExecuteAndDispose(CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mTaxonomyTable"), "mTaxonomyTable", nameof(ParticlesDatabase.TaxonomyTable.TableID)),
            ResolveSchema(tablesToSchemaMapping, "mTaxonomyTable"),
            "mTaxonomyTable");
        ExecuteAndDispose(CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mTableCell"), "mTableCell", nameof(ParticlesDatabase.TableCell.IsShaded)),
            ResolveSchema(tablesToSchemaMapping, "mTableCell"),
            "mTableCell");
        // A unique index on AxisID alone; if two mTableAxis rows share an AxisID, SQLite rejects
        // it, the exception leaves Prepare, and the prepared flag stays false.
        ExecuteAndDispose(CreateUniqueIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mTableAxis"), "mTableAxis", nameof(ParticlesDatabase.TableAxis.AxisID)),
            ResolveSchema(tablesToSchemaMapping, "mTableAxis"),
            "mTableAxis");
        ExecuteAndDispose(
            CreateIndexCommand(_dbConnection,
            ResolveSchema(tablesToSchemaMapping, "mOrdinateCategorisation"),
            "mOrdinateCategorisation",
            nameof(ParticlesDatabase.OrdinateCategorisation.OrdinateID)),
            ResolveSchema(tablesToSchemaMapping, "mOrdinateCategorisation"),
            "mOrdinateCategorisation");
        ExecuteAndDispose(
            CreateUniqueIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mConceptToRelease"), "mConceptToRelease", nameof(ParticlesDatabase.ConceptToRelease.ConceptId)),
            ResolveSchema(tablesToSchemaMapping, "mConceptToRelease"),
            "mConceptToRelease");
        ExecuteAndDispose(
            CreateUniqueIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mConceptToMatterId"), "mConceptToMatterId", nameof(ParticlesDatabase.ConceptToMatterIdMapping.ConceptId)),
            ResolveSchema(tablesToSchemaMapping, "mConceptToMatterId"),
            "mConceptToMatterId");

        // Improve query performance when looking up restricted members
        ExecuteAndDispose(
            CreateUniqueIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mOpenAxisValueRestriction"), "mOpenAxisValueRestriction", nameof(ParticlesDatabase.OpenAxisValueRestriction.AxisID), nameof(ParticlesDatabase.OpenAxisValueRestriction.HierarchyID)),
            ResolveSchema(tablesToSchemaMapping, "mOpenAxisValueRestriction"),
            "mOpenAxisValueRestriction");

        ExecuteAndDispose(
           CreateIndexCommand(_dbConnection, ResolveSchema(tablesToSchemaMapping, "mCellPosition"),
           "mCellPosition",
           nameof(ParticlesDatabase.CellPosition.CellID)),
           ResolveSchema(tablesToSchemaMapping, "mCellPosition"),
           "mCellPosition");

        // Improve query performance in GetConceptsByIds
        CreateIndex(tablesToSchemaMapping, "mDomain", nameof(ParticlesDatabase.Domain.IsTypedDomain), nameof(ParticlesDatabase.Domain.ConceptID));
        // From here on, CreateIndex and CreateUniqueIndex resolve the schema once and use the same
        // table name for both the index and the existence check.
        CreateIndex(tablesToSchemaMapping, "mHierarchy", nameof(ParticlesDatabase.Hierarchy.DomainID));
        CreateIndex(tablesToSchemaMapping, "mHierarchyNode", nameof(ParticlesDatabase.HierarchyMemberMapping.HierarchyID));
        // Its name contains "unique", so it does not clash with the plain HierarchyID index on the
        // line above, and both exist.
        CreateUniqueIndex(tablesToSchemaMapping, "mHierarchyNode", nameof(ParticlesDatabase.HierarchyMemberMapping.HierarchyID), nameof(ParticlesDatabase.HierarchyMemberMapping.MemberID));
        CreateUniqueIndex(tablesToSchemaMapping, "mConceptTranslation", nameof(ParticlesDatabase.Label.ConceptID), nameof(ParticlesDatabase.Label.LanguageID), nameof(ParticlesDatabase.Label.Role));
        CreateIndex(tablesToSchemaMapping, "mTaxonomyTable", nameof(ParticlesDatabase.TaxonomyTable.AnnotatedTableID));
        CreateIndex(tablesToSchemaMapping, "mModuleBusinessTemplate", nameof(ParticlesDatabase.ModuleBusinessTemplate.ModuleID));
        // In addition to the earlier unique index on AxisID alone, under the name
        // velmelin_unique_mTableAxis_AxisID_TableID.
        CreateUniqueIndex(tablesToSchemaMapping, "mTableAxis", nameof(ParticlesDatabase.TableAxis.AxisID), nameof(ParticlesDatabase.TableAxis.TableID));
        CreateIndex(tablesToSchemaMapping, "mTemplateOrTable", nameof(ParticlesDatabase.ReportingTable.TemplateOrTableType), nameof(ParticlesDatabase.ReportingTable.ParentTemplateOrTableID));

        // Reached only if no step threw, so later calls return at once.
        _databasePrepared = true;
    }

    /// <summary>
    /// Builds a plain index named from the table and columns in the given order, and skips it when
    /// the table is absent from its resolved schema.
    /// </summary>
    private void CreateIndex(IReadOnlyDictionary<string, string> tablesToSchemaMapping, string tableName, params string[] columns)
    {
        var schema = ResolveSchema(tablesToSchemaMapping, tableName);
        ExecuteAndDispose(CreateIndexCommand(_dbConnection, schema, tableName, columns), schema, tableName);
    }

    /// <summary>
    /// Unique counterpart of CreateIndex, with names built by GetUniqueIndexName.
    /// </summary>
    private void CreateUniqueIndex(IReadOnlyDictionary<string, string> tablesToSchemaMapping, string tableName, params string[] columns)
    {
        var schema = ResolveSchema(tablesToSchemaMapping, tableName);
        ExecuteAndDispose(CreateUniqueIndexCommand(_dbConnection, schema, tableName, columns), schema, tableName);
    }

    /// <summary>
    /// It should be ran only per schema, not table, since a new table is being created here.
    /// </summary>
    private void CreateMemberCurrencyMappingTable(IDbConnection dbConnection, string schema)
    {
        // Dropping first stops the later INSERT ... SELECT from adding a second copy of the rows
        // when Prepare runs again. Failures are only logged at Debug level and do not stop
        // Prepare.
        try
        {
            var dropTableCommand = dbConnection.CreateCommand();
            // No table name is passed to ExecuteAndDispose, so this runs without an existence
            // check.
            dropTableCommand.CommandText = $"DROP TABLE IF EXISTS {schema}.mMemberCurrencyMapping;";
            ExecuteAndDispose(dropTableCommand, schema);
        }
        catch (Exception ex)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug(ex, "Unable to drop table {TableName} due to exception.", schema + ".mMemberCurrencyMapping");
            }
        }

        // Runs even if the drop failed; IF NOT EXISTS then keeps any table that is still there.
        try
        {
            var createTableCommand = dbConnection.CreateCommand();
            // mMember in the foreign key is unqualified, and the cascade clauses remove or
            // renumber mapping rows when the referenced member changes.
            createTableCommand.CommandText = $"CREATE TABLE IF NOT EXISTS {schema}.mMemberCurrencyMapping" +
                                             $"({nameof(ParticlesDatabase.MemberCurrencyMapping.MemberID)} INT, " +
                                             $"{nameof(ParticlesDatabase.MemberCurrencyMapping.Currency)} STRING, " +
                                             $"FOREIGN KEY ({nameof(ParticlesDatabase.MemberCurrencyMapping.MemberID)}) REFERENCES mMember({nameof(ParticlesDatabase.MemberCurrencyMapping.MemberID)}) ON DELETE CASCADE ON UPDATE CASCADE)";
            ExecuteAndDispose(createTableCommand, schema);
        }
        catch (Exception ex)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug(ex, "Unable to create new table {TableName} due to exception.", schema + ".mMemberCurrencyMapping");
            }
        }
    }

    /// <summary>
    /// Fills the mapping table from vwMemberCurrencyMapping. If that view does not exist in the
    /// schema, the insert is skipped and the table stays empty.
    /// </summary>
    private void InsertValuesIntoMemberCurrencyMapping(IDbConnection dbConnection, string schema)
    {
        var command = dbConnection.CreateCommand();
        // SELECT * requires the view to return exactly two columns, in the order MemberID,
        // Currency, matching the table created by CreateMemberCurrencyMappingTable.
        command.CommandText = "INSERT INTO mMemberCurrencyMapping SELECT * FROM vwMemberCurrencyMapping";
        ExecuteAndDispose(command, schema, "vwMemberCurrencyMapping");
    }

    /// <summary>
    /// A name the database listing never reported, and that normalization did not add, resolves to
    /// "main".
    /// </summary>
    private static string ResolveSchema(IReadOnlyDictionary<string, string> tablesToSchemaMapping, string tableName)
    {
        if (tablesToSchemaMapping.ContainsKey(tableName))
        {
            return tablesToSchemaMapping[tableName];
        }

        return MAIN_SCHEMA;
    }

    private static IReadOnlyDictionary<string, string> GetTablesToSchemaMapping(IDbConnection dbConnection)
    {
        var tables = new Dictionary<string, string>();
        using (var readTablesSchemaCommand = dbConnection.CreateCommand())
        {
            readTablesSchemaCommand.CommandText = DESCRIBE_DATABASE_QUERY;
            using var reader = readTablesSchemaCommand.ExecuteReader();
            while (reader.Read())
            {
                var tableName = reader.GetString(1);
                var schema = reader.GetString(0);

                // TryAdd keeps the first schema seen, so a name present in several attached
                // schemas maps to the first one in the listing.
                tables.TryAdd(tableName, schema);
            }
        }

        // Normalize schemas as mConcept could be in one database, and mProperty in another
        if (tables.ContainsKey("mConcept"))
        {
            // Every name from TableNames.GetAll() that the listing did not report is mapped to
            // mConcept's schema. Without mConcept, no names are added.
            var schema = tables["mConcept"];
            var allTables = TableNames.GetAll();

            foreach (var table in allTables)
            {
                if (!tables.ContainsKey(table))
                {
                    tables.Add(table, schema);
                }
            }
        }

        return tables;
    }

    /// <summary>
    /// Both the new table and the source view are qualified with the same schema, so the copy stays
    /// inside that database.
    /// </summary>
    private IDbCommand ConvertViewCommand(IDbConnection dbConnection,
        string schema,
        string tableName,
        string viewName)
    {
        var command = dbConnection.CreateCommand();
        command.CommandText = string.Format(CONVERT_VIEW_QUERY, schema + "." + tableName, schema + "." + viewName);
        if (_logger.IsEnabled(LogLevel.Debug))
        {
            _logger.LogDebug("Converting View: {SQL}", command.CommandText);
        }

        return command;
    }

    /// <summary>
    /// Example: schema "main", table "mAxis", column "IsOpenAxis" gives "CREATE INDEX IF NOT EXISTS
    /// main.velmelin_mAxis_IsOpenAxis ON mAxis(IsOpenAxis)". The caller must dispose the command,
    /// which ExecuteAndDispose does.
    /// </summary>
    private IDbCommand CreateIndexCommand(IDbConnection dbConnection,
        string schema,
        string tableName,
        params string[] columns)
    {
        var command = dbConnection.CreateCommand();
        command.CommandText = string.Format(INDEX_QUERY, schema + "." + GetIndexName(tableName, columns), tableName, string.Join(",", columns));
        if (_logger.IsEnabled(LogLevel.Debug))
        {
            _logger.LogDebug("Creating Index: {SQL}", command.CommandText);
        }

        return command;
    }

    private string GetIndexName(string tableName, IEnumerable<string> columns)
    {
        // For example mDimension with IsTypedDimension and DomainID gives
        // "velmelin_mDimension_IsTypedDimension_DomainID"; the same columns in another order give
        // a different index.
        return $"{INDEX_PREFIX}_{tableName.Split(".").Last()}_{string.Join("_", columns)}";
    }

    private IDbCommand CreateUniqueIndexCommand(IDbConnection dbConnection,
        string schema,
        string tableName,
        params string[] columns)
    {
        var command = dbConnection.CreateCommand();
        command.CommandText = string.Format(UNIQUE_INDEX_QUERY, schema + "." + GetUniqueIndexName(tableName, columns), tableName, string.Join(",", columns));
        if (_logger.IsEnabled(LogLevel.Debug))
        {
            _logger.LogDebug("Creating Unique Index: {SQL}", command.CommandText);
        }

        return command;
    }

    /// <summary>
    /// Example: mTableAxis with AxisID gives "velmelin_unique_mTableAxis_AxisID". Split(".").Last()
    /// strips any schema prefix from a qualified table name.
    /// </summary>
    private static string GetUniqueIndexName(string tableName, IEnumerable<string> columns)
    {
        return $"{INDEX_PREFIX}_unique_{tableName.Split(".").Last()}_{string.Join("_", columns)}";
    }

    /// <summary>
    /// Disposes the command on every path, including a skip or an exception from ExecuteNonQuery.
    /// </summary>
    private void ExecuteAndDispose(IDbCommand command, string schema, string? tableName = null)
    {
        using (command)
        {
            // A null or empty table name bypasses the check and always executes.
            if (string.IsNullOrEmpty(tableName) || CheckIfTableExists(schema, tableName ?? string.Empty))
            {
                command.ExecuteNonQuery();
            }
            else
            {
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    _logger.LogDebug("Table or view {TableName} does not exist, skipping index creation.", tableName);
                }
            }
        }
    }

    /// <summary>
    /// Asks the schema's own sqlite_master for a table or view with that name. A table in another
    /// attached schema does not count.
    /// </summary>
    private bool CheckIfTableExists(string schema, string tableName)
    {
        using var queryCommand = _dbConnection.CreateCommand();
        // The schema is concatenated into the SQL and the name is passed as the @tableName
        // parameter.
        queryCommand.CommandText = "SELECT name FROM " + schema +
            ".sqlite_master WHERE (type='table' OR type='view') AND name=@tableName";
        var tableNameParameter = queryCommand.CreateParameter();
        tableNameParameter.ParameterName = "@tableName";
        tableNameParameter.Value = tableName;
        queryCommand.Parameters.Add(tableNameParameter);
        using var reader = queryCommand.ExecuteReader();
        // True when at least one row matches.
        return reader.Read();
    }
}
