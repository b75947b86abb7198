/*
 * Opens a report's container files as one SQLite session: an in-memory main database to which the
 * data container, and optionally the mapping and validation containers, are attached under the
 * schema names Data, Mapping and Validation.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService.DatabaseManagement;

#region Usings

using VELMELIN.Particles.WebAPI.Services.Managers;
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.RTK.Utilities;
using System;
using System.IO;

#endregion

public sealed class DatabaseManager : IDatabaseManager
{
    public IDatabase GetDatabase(string dataContainerPath, JournalMode journalMode, string mappingContainerPath = null, string validationContainerPath = null)
    {
        // Null or empty paths pass the check; any other path must name an existing file, or
        // ArgumentException is thrown before a connection is opened.
        CheckIfFileExists(dataContainerPath);
        CheckIfFileExists(mappingContainerPath);
        CheckIfFileExists(validationContainerPath);

        var database = new SQLiteDatabase("Data Source=:memory:;Version=3;");
        // The settings table lives in the in-memory main schema, so it starts empty on every call
        // and is gone once the database is disposed.
        database.ExecuteNonQuery($"CREATE TABLE IF NOT EXISTS ValidationRuleEnabledSetting ( ValidationContainerName STRING NOT NULL, ValidationRuleCode STRING NOT NULL, IsEnabled BOOLEAN NOT NULL, UNIQUE ( ValidationContainerName, ValidationRuleCode ));");

        Attach(database, dataContainerPath, "Data");
        switch (journalMode)
        {
            case JournalMode.WAL:
                database.ExecuteNonQuery($"PRAGMA [Data].journal_mode=WAL;");
                break;
            case JournalMode.MEMORY:
                database.ExecuteNonQuery($"PRAGMA [Data].journal_mode=MEMORY;");
                break;
            case JournalMode.OFF:
                database.ExecuteNonQuery($"PRAGMA [Data].journal_mode=OFF;");
                break;
        }
        if (!string.IsNullOrEmpty(mappingContainerPath))
        {
            Attach(database, mappingContainerPath, "Mapping");
        }
        if (!string.IsNullOrEmpty(validationContainerPath))
        {
            Attach(database, validationContainerPath, "Validation");
        }
        return database;
    }

    private void CheckIfFileExists(string path)
    {
        if (!string.IsNullOrEmpty(path) && !File.Exists(path))
        {
            throw new ArgumentException("File " + path + " does not exists.");
        }
    }

    private void Attach(IDatabase connection, string path, string alias)
    {
        // Single quotes in the path are doubled so it stays one SQL string literal, e.g. a'b.db
        // becomes 'a''b.db'; every attach passes the key returned by BaseInfo.GetInformation.
        connection.ExecuteNonQuery($"ATTACH DATABASE '{path?.Replace("'", "''")}' AS [{alias}] KEY '{new BaseInfo().GetInformation()}';");
    }
}
