/*
 * Builds an in-memory SQLite star schema for report facts: dimension tables for dates, entities,
 * modules, row/column/page codes, reports and tables, plus two fact tables that reference them,
 * one of which also points at a Context table. CreateDatabase runs the fixed schema script first
 * and then, when context keys are given, widens Context with one TEXT column per key and a unique
 * index over those columns. The keys become column names verbatim inside double quotes, so
 * ConvertToModelHelper can read them back by name and map them to labels through the same
 * dictionary.
 */
namespace VELMELIN.Particles.WebAPI.Services.BFTService.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using VELMELIN.DAL.Connector;
    using VELMELIN.DAL.Connector.SQLite;

    /// <summary>
    /// Helper class that creates the structure of the Database
    /// </summary>
    internal class BFTDatabaseHelper
    {
        #region Create DB query 

        /// <summary>
        /// The script drops each table before creating it, so it also runs on a database that
        /// already holds these tables. Each fact table is unique over all of its dimension IDs, so
        /// one combination of date, table, cell code, report, entity and module (plus context, for
        /// the open-table facts) holds at most one value. Context starts with only its ID; its
        /// other columns are added at run time.
        /// </summary>
        private const string BFT_QUERY =
"DROP TABLE IF EXISTS Fact_ClosedTables_Numeric;\n" +
"\n" +
"DROP TABLE IF EXISTS Dim_Date;\n" +
"\n" +
"DROP TABLE IF EXISTS Dim_Entity;\n" +
"\n" +
"DROP TABLE IF EXISTS Dim_Module;\n" +
"\n" +
"DROP TABLE IF EXISTS Dim_RCCode;\n" +
"\n" +
"DROP TABLE IF EXISTS Dim_Report;\n" +
"\n" +
"DROP TABLE IF EXISTS Dim_Table;\n" +
"\n" +
"DROP TABLE IF EXISTS Fact_OpenTables_Numeric;\n" +
"\n" +
"DROP TABLE IF EXISTS Context;\n" +
"\n" +
"CREATE TABLE Dim_Date (\n" +
"    ID      INTEGER PRIMARY KEY,\n" +
"    Date    DATE    NOT NULL,\n" +
"    Quarter INTEGER NOT NULL,\n" +
"    Year    INTEGER NOT NULL,\n" +
"    Month   INTEGER NOT NULL,\n" +
"    Day     INTEGER NOT NULL,\n" +
"    UNIQUE (\n" +
"        Date,\n" +
"        Quarter,\n" +
"        Year,\n" +
"        Month,\n" +
"        Day\n" +
"    )\n" +
");\n" +
"\n" +
"CREATE TABLE Dim_Entity (\n" +
"    ID                INTEGER PRIMARY KEY AUTOINCREMENT,\n" +
"    Entity_Identifier STRING  NOT NULL,\n" +
"    Entity_Scheme     STRING,\n" +
"    UNIQUE (\n" +
"        Entity_Identifier,\n" +
"        Entity_Scheme\n" +
"    )\n" +
");\n" +
"\n" +
"CREATE TABLE Dim_Module (\n" +
"    ID           INTEGER PRIMARY KEY AUTOINCREMENT,\n" +
"    Module_Code  STRING  NOT NULL\n" +
"                         UNIQUE,\n" +
"    Module_Label STRING\n" +
");\n" +
"\n" +
"CREATE TABLE Dim_RCCode (\n" +
"    ID          INTEGER PRIMARY KEY AUTOINCREMENT,\n" +
"    Row_Code    STRING  NOT NULL,\n" +
"    Column_Code STRING  NOT NULL,\n" +
"    Page_Code   STRING  NOT NULL,\n" +
"    UNIQUE (\n" +
"        Row_Code,\n" +
"        Column_Code,\n" +
"        Page_Code\n" +
"    )\n" +
");\n" +
"\n" +
"CREATE TABLE Dim_Report (\n" +
"    ID          INTEGER PRIMARY KEY AUTOINCREMENT,\n" +
"    Report_Name STRING  NOT NULL\n" +
");\n" +
"\n" +
"CREATE TABLE Dim_Table (\n" +
"    ID          INTEGER PRIMARY KEY AUTOINCREMENT,\n" +
"    Table_Group STRING,\n" +
"    Table_Name  STRING  NOT NULL,\n" +
"    Table_Label STRING,\n" +
"    UNIQUE (\n" +
"        Table_Group,\n" +
"        Table_Name\n" +
"    )\n" +
");\n" +
"\n" +
"CREATE TABLE Fact_ClosedTables_Numeric (\n" +
"    Date_ID   INTEGER REFERENCES Dim_Date (ID) \n" +
"                      NOT NULL,\n" +
"    Table_ID  INTEGER REFERENCES Dim_Table (ID) \n" +
"                      NOT NULL,\n" +
"    RCCode_ID INTEGER REFERENCES Dim_RCCode (ID) \n" +
"                      NOT NULL,\n" +
"    Report_ID INTEGER REFERENCES Dim_Report (ID) \n" +
"                      NOT NULL,\n" +
"    Entity_ID INTEGER REFERENCES Dim_Entity (ID) \n" +
"                      NOT NULL,\n" +
"    Module_ID INTEGER REFERENCES Dim_Module (ID) \n" +
"                      NOT NULL,\n" +
"    Decimal   INTEGER,\n" +
"    Unit      STRING,\n" +
"    Value     NONE,\n" +
"    UNIQUE (\n" +
"        Date_ID,\n" +
"        Table_ID,\n" +
"        RCCode_ID,\n" +
"        Report_ID,\n" +
"        Entity_ID,\n" +
"        Module_ID\n" +
"    )\n" +
");\n" +
"\n" +
"CREATE TABLE Context (\n" +
"    ID INTEGER PRIMARY KEY AUTOINCREMENT\n" +
");\n" +
"\n" +
"CREATE TABLE Fact_OpenTables_Numeric (\n" +
"    Date_ID    INTEGER REFERENCES Dim_Date (ID) \n" +
"                       NOT NULL,\n" +
"    Table_ID   INTEGER REFERENCES Dim_Table (ID) \n" +
"                       NOT NULL,\n" +
"    RCCode_ID  INTEGER REFERENCES Dim_RCCode (ID) \n" +
"                       NOT NULL,\n" +
"    Report_ID  INTEGER REFERENCES Dim_Report (ID) \n" +
"                       NOT NULL,\n" +
"    Entity_ID  INTEGER REFERENCES Dim_Entity (ID) \n" +
"                       NOT NULL,\n" +
"    Module_ID  INTEGER REFERENCES Dim_Module (ID) \n" +
"                       NOT NULL,\n" +
"    Context_ID INTEGER REFERENCES Context (ID) \n" +
"                       NOT NULL,\n" +
"    Decimal    INTEGER,\n" +
"    Unit       STRING,\n" +
"    Value      NONE,\n" +
"    UNIQUE (\n" +
"        Date_ID,\n" +
"        Table_ID,\n" +
"        RCCode_ID,\n" +
"        Report_ID,\n" +
"        Entity_ID,\n" +
"        Module_ID,\n" +
"        Context_ID\n" +
"    )\n" +
");";


        #endregion

        /// <summary>
        /// Creates an in memory BFT database.
        /// </summary>
        /// <param name="contextColumnMapping">A mapping between the Import context' concept id and its column label.</param>
        /// <returns>An in <see cref="IDatabase"/> memory.</returns>
        public IDatabase CreateDatabase(Dictionary<string, string> contextColumnMapping = null)
        {
            // With ':memory:' as data source SQLite keeps the database in memory and not on disk,
            // and each connection to ':memory:' starts from an empty database.
            var database = new SQLiteDatabase("Data Source=:memory:;Version=3;New=True;");

            // The schema must exist before the context columns are added, because ALTER TABLE
            // needs the Context table.
            this.CreateDatabase(database);

            // The null-conditional test treats both a null and an empty mapping as no context,
            // leaving Context with its ID column only; only the keys are used here, while the
            // values are the labels read back when the report is built.
            if (contextColumnMapping?.Keys.Any() == true)
            {
                this.AddColumnsToContext(database, contextColumnMapping.Keys);
            }

            return database;
        }
    
        /// <summary>
        /// Creates the database with the tables needed to insert the bft columns
        /// </summary>
        private void CreateDatabase(SQLiteDatabase database)
        {
            database.ExecuteNonQuery(BFT_QUERY);
        }
    
        /// <summary>
        /// Adds the <paramref name="contextColumns"/> to the an existing database.
        /// </summary>
        /// <param name="contextColumns">List of columns names.</param>
        private void AddColumnsToContext(IDatabase database, IEnumerable<string> contextColumns)
        {
            // The command is disposed when the block ends, after the ALTER and CREATE INDEX
            // statements have run as one batch.
            using (var command = database.CreateCommand())
            {
                command.CommandText = this.CreateQuery(contextColumns);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates the Query to add columns to the database
        /// </summary>
        /// <param name="contextColumns">List of columns names.</param>
        /// <returns>Query to Add columns to the database.</returns>
        private string CreateQuery(IEnumerable<string> contextColumns)
        {
            var sb = new StringBuilder();

            foreach (string column in contextColumns)
            {
                // Each key gets its own ALTER TABLE statement, since SQLite adds one column per
                // ALTER TABLE.
                sb.AppendLine($"ALTER TABLE Context ADD {QuoteIdentifier(column)} TEXT;");
            }

            // Example: keys dimA and dimB give two ALTER lines followed by CREATE UNIQUE INDEX
            // ux_context ON Context("dimA","dimB");, so each combination of context values can
            // appear in only one Context row. SQLite treats NULLs as distinct in a unique index,
            // so rows with NULL in some column are not held to that limit.
            var createIndex = $"CREATE UNIQUE INDEX ux_context ON Context({string.Join(",", contextColumns.Select(QuoteIdentifier))});";

            return sb.AppendLine(createIndex).ToString();
        }

        /// <summary>
        /// Quotes a column name so it can be used safely as an identifier.
        /// </summary>
        /// <param name="name">The column name.</param>
        /// <returns>The quoted column name.</returns>
        private static string QuoteIdentifier(string name) => "\"" + name?.Replace("\"", "\"\"") + "\"";
    }
}
