/*
 * Keeps an index of stored reports in a SQLite file, one entry per report, linking each to its
 * copied data container, its mapping and validation containers and its generated result file paths
 * under the result directory. Create copies the data container and allocates the next ID while
 * holding a wait handle, then inserts the child rows. Reads go through the EntitiesInfo view and
 * are mapped to ReportStorageEntity by reflection. DeleteEntity removes the marked result files,
 * optionally the data container, and then the row; every lookup is scoped by package GUID.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService;

#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using VELMELIN.Particles.WebAPI.Services.Models;
using System.Data;
using Helpers;
using VELMELIN.DAL.Connector;
using Managers;
using VELMELIN.DAL.Connector.SQLite;
using ReportStorage;

#endregion

public sealed class ReportStorageManager : IReportStorageManager, IDisposable
{
    #region Public methods

    public ReportStorageManager(string dataDirectory, string resultDirectory)
    {
        _resultDirectory = resultDirectory;
        // Named, initially signalled auto-reset handle shared by every process using this name, so
        // ID allocation and the data copy are serialised across processes. Named handles exist on
        // Windows only; elsewhere it is unnamed and serialises this instance's callers only.
        _eventWaitHandle = new EventWaitHandle(true, EventResetMode.AutoReset, OperatingSystem.IsWindows() ? "VELMELIN.RTK.Licensing.ContainerUtility.Helpers.HashUtility" : null);

        try
        {
            _database = new SQLiteDatabase("Data Source=" + Path.Combine(dataDirectory, "ReportStorageManager.db") + ";Version=3;");
            new DatabaseHelper().ExecuteQueries(_database);
        }
        catch
        {
            // If opening the database or setting up the schema fails, the connection is disposed
            // before the exception is rethrown.
            Dispose();
            throw;
        }
    }

    #region IReportStorageManager members

    public IReportStorageEntity Create(string dataContainerPath, string mappingContainerPath, string validationContainerPath, int instanceID, string packageGUID)
    {
        // One GUID names both the data container copy and the result files, so this entry gets a
        // data file of its own.
        string reportGUID = Guid.NewGuid().ToString();
        return Create(reportGUID, reportGUID, dataContainerPath, mappingContainerPath, validationContainerPath, -1, packageGUID);
    }

    public IEnumerable<IReportStorageEntity> Create(int count, string dataContainerPath, string mappingContainerPath, string validationContainerPath, int instanceID, string packageGUID)
    {
        // All count entries share one data container GUID, so the source is copied once and later
        // entries reuse that copy, while each entry gets a new GUID for its result files; a count
        // of zero or less returns an empty list.
        string reportDataContainerGUID = Guid.NewGuid().ToString();
        var entities = new List<IReportStorageEntity>();
        for (int index = 0; index < count; index++)
        {
            entities.Add(Create(reportDataContainerGUID, Guid.NewGuid().ToString(), dataContainerPath, mappingContainerPath, validationContainerPath, instanceID, packageGUID));
        }
        return entities;
    }

    private IReportStorageEntity Create(string dataContainerGUID, string remainingFilesGUID, string dataContainerPath, string mappingContainerPath,
        string validationContainerPath, int instanceID, string packageGUID)
    {
        long newID = -1;
        // E.g. result directory /r and GUID g give /r/g_data.db for the data copy, and /r/g as the
        // stem for _validation.db, _validation.json, _validation.xlsx and _visualexcel.xlsx.
        string resultDirectoryRemainingFilesPath = Path.Combine(_resultDirectory, remainingFilesGUID);
        string resultDirectoryDataContainerPath = Path.Combine(_resultDirectory, dataContainerGUID) + "_data.db";
        try
        {
            // The handle starts signalled and resets automatically, so only one caller at a time
            // copies the data container and reserves an ID; Set in finally releases it even when a
            // step throws.
            _eventWaitHandle.WaitOne();

            // A copy already made for an earlier entry of the same batch is kept as it is.
            if (!File.Exists(resultDirectoryDataContainerPath))
            {
                File.Copy(dataContainerPath, resultDirectoryDataContainerPath);
            }

            using (IDbCommand getIDCommand = CreateCommand("SELECT MAX(id) + 1 FROM Entities"))
            using (IDataReader reader = getIDCommand.ExecuteReader())
            {
                // MAX over an empty table is NULL, so the first ID is 1; otherwise, e.g., IDs 1, 2
                // and 5 give 6.
                if (reader.Read() && !reader.IsDBNull(0))
                {
                    newID = reader.GetInt64(0);
                }
                else
                {
                    newID = 1;
                }
            }

            using IDbCommand createEntityCommand = CreateCommand("INSERT INTO Entities(ID, InstanceID, PackageGUID) VALUES(@id, @instanceID, @packageGUID)",
                ("id", newID),
                ("instanceID", instanceID),
                ("packageGUID", packageGUID));

            // Inserting the Entities row before the handle is released reserves newID, because the
            // next caller's MAX now includes it.
            createEntityCommand.ExecuteNonQuery();
        }
        finally
        {
            _eventWaitHandle.Set();
        }

        // Child rows are written outside the lock, each in its own command. Until the last one
        // exists the entry is absent from EntitiesInfo, so GetEntity at the end finds it only
        // after all five inserts.
        using (IDbCommand createDataContainerCommand = CreateCommand("INSERT INTO DataContainers (ID, DataContainerPath) VALUES(@id, @dataContainerPath);", ("id", newID), ("dataContainerPath", resultDirectoryDataContainerPath)))
        {
            createDataContainerCommand.ExecuteNonQuery();
        }

        using (IDbCommand createMappingContainerCommand = CreateCommand("INSERT INTO MappingContainers (ID, MappingContainerPath) VALUES(@id, @mappingContainerPath);", ("id", newID), ("mappingContainerPath", mappingContainerPath)))
        {
            createMappingContainerCommand.ExecuteNonQuery();
        }

        using (IDbCommand createValidationContainerCommand = CreateCommand("INSERT INTO ValidationContainers (ID, ValidationContainerPath) VALUES(@id, @validationContainerPath);", ("id", newID), ("validationContainerPath", validationContainerPath)))
        {
            createValidationContainerCommand.ExecuteNonQuery();
        }

        using (IDbCommand createValidationResultCommand = CreateCommand("INSERT INTO ValidationResults (ID, ValidationResultDatabase, ValidationResultJson, ValidationResultExcel) VALUES(@id, @validationResultDatabase, @validationResultJson, @validationResultExcel);",
                        ("id", newID),
                        ("validationResultDatabase", resultDirectoryRemainingFilesPath + "_validation.db"),
                        ("validationResultJson", resultDirectoryRemainingFilesPath + "_validation.json"),
                        ("validationResultExcel", resultDirectoryRemainingFilesPath + "_validation.xlsx")))
        {
            createValidationResultCommand.ExecuteNonQuery();
        }

        using (IDbCommand createVisualExcelResultCommand = CreateCommand("INSERT INTO VisualExcelResults (ID, VisualExcelResultExcel) VALUES(@id, @visualExcelResultExcel);",
                        ("id", newID),
                        ("visualExcelResultExcel", resultDirectoryRemainingFilesPath + "_visualexcel.xlsx")))
        {
            createVisualExcelResultCommand.ExecuteNonQuery();
        }

        return GetEntity(newID, packageGUID);
    }

    public IEnumerable<IReportStorageEntity> GetAllEntities(string packageGUID)
    {
        using IDataReader reader = _database.ExecuteReader("SELECT * FROM EntitiesInfo WHERE PackageGUID = ?;", packageGUID);
        while (reader.Read())
        {
            yield return GetEntity(reader);
        }
    }

    public IReportStorageEntity GetEntity(long id, string packageGUID)
    {
        using IDataReader reader = _database.ExecuteReader("SELECT * FROM EntitiesInfo WHERE ID = ? AND PackageGUID = ?;", id, packageGUID);
        if (reader.Read())
        {
            return GetEntity(reader);
        }

        // Also thrown when the entry exists under another package GUID or lacks a child row, since
        // the view joins all the child tables.
        throw new ArgumentOutOfRangeException(nameof(id), $"Unable to find report with ID {id} for package GUID {packageGUID}.");
    }

    private IReportStorageEntity GetEntity(IDataReader reader)
    {
        Type type = typeof(ReportStorageEntity);
        var entity = new ReportStorageEntity();
        // Only properties with ColumnName are read; the entity computes its derived paths itself.
        // Convert.ChangeType turns each raw value into the attribute's type, e.g. a 64-bit
        // InstanceID into int.
        IEnumerable<PropertyInfo> propertiesWithColumnName = type.GetProperties().Where(prop => prop.IsDefined(typeof(ColumnNameAttribute)));
        foreach (PropertyInfo propertyInfo in propertiesWithColumnName)
        {
            var customAttribute = propertyInfo.GetCustomAttribute(typeof(ColumnNameAttribute)) as ColumnNameAttribute;
            object value = reader[customAttribute.ColumnName];
            propertyInfo.SetValue(entity, Convert.ChangeType(value, customAttribute.TargetType));
        }
        return entity;
    }

    public void UpdateInstanceID(long id, string packageGUID, int instanceID)
    {
        // Called only for its exception: it throws before the update runs when the entry is not
        // found for this package.
        GetEntity(id, packageGUID);
        _database.ExecuteNonQuery("UPDATE Entities SET InstanceID = ? WHERE ID = ?", instanceID, id);
    }

    public void DeleteEntity(long id, string packageGUID, bool removeDataContainer)
    {
        IReportStorageEntity entity = GetEntity(id, packageGUID);

        // The Deletable properties are the result paths, including the derived _wpe JSON path, but
        // not the data container.
        IEnumerable<PropertyInfo> deletableProperties = entity.GetType().GetProperties().Where(prop => prop.IsDefined(typeof(DeletableAttribute)));
        foreach (PropertyInfo deletableProperty in deletableProperties)
        {
            var file = new FileInfo(deletableProperty.GetValue(entity) as string);
            if (file.Exists)
            {
                _deletingHelper.DeleteFile(file, 5);
            }
            // Also removes siblings that share the stem: for abc_validation.json the pattern
            // abc_validation* matches abc_validation.db and abc_validation_wpe.json.
            FileInfo[] alsoDeletable = file.Directory.GetFiles(file.Name.Replace(file.Extension, string.Empty) + "*");
            foreach (FileInfo alsoDeletableFile in alsoDeletable)
            {
                _deletingHelper.DeleteFile(alsoDeletableFile, 5);
            }
        }

        if (removeDataContainer)
        {
            // ContainerManagementService passes true only once no report remains in the data
            // container.
            _deletingHelper.DeleteFile(new FileInfo(entity.DataContainerPath), 5);
        }

        // The child rows go with it through ON DELETE CASCADE, since foreign keys were switched on
        // for this connection at startup.
        _database.ExecuteNonQuery("DELETE FROM Entities WHERE ID = ?", id);
    }

    /// <summary>
    /// Parameters are bound by name and match the @ placeholders in commandText.
    /// </summary>
    private IDbCommand CreateCommand(string commandText, params (string name, object value)[] parameters)
    {
        IDbCommand command = _database.CreateCommand();
        command.CommandText = commandText;
        foreach ((string name, object value) in parameters)
        {
            command.Parameters.Add(CreateParameter(command, name, value));
        }

        return command;
    }

    internal static IDbDataParameter CreateParameter(IDbCommand command, string name, object value)
    {
        IDbDataParameter parameter = command.CreateParameter();
        parameter.ParameterName = name;
        parameter.Value = value;
        return parameter;
    }

    #region IDisposable support

    public void Dispose()
    {
        _database?.Dispose();
    }

    #endregion

    #endregion

    #endregion

    #region Private fields

    private readonly IDatabase _database;
    private readonly string _resultDirectory;
    private readonly EventWaitHandle _eventWaitHandle;
    private readonly DeletingHelper _deletingHelper = new();

    #endregion
}
