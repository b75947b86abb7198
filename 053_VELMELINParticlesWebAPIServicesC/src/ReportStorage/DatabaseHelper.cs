/*
 * Brings the report storage index database to its current schema each time it is opened. Missing
 * tables are created, the EntitiesInfo view is rebuilt, and Entities is rebuilt without its
 * LicenseKey column, after which VACUUM compacts the file. The order matters, because the rebuild
 * needs Entities to exist and the view reads only columns that survive the rebuild.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService.ReportStorage;

#region Usings

using VELMELIN.DAL.Connector;

#endregion

internal sealed class DatabaseHelper
{
    #region Public methods

    public void ExecuteQueries(IDatabase database)
    {
        CreateTables(database);
        CreateView(database);
        RemoveLicenseKey(database);
        database.ExecuteNonQuery("VACUUM;");
    }

    private void CreateTables(IDatabase database)
    {
        // Every child table keys on the entity ID and cascades deletes, so removing an Entities
        // row also removes its container and result paths; the result path columns are UNIQUE.
        database.ExecuteNonQuery(@"CREATE TABLE IF NOT EXISTS Entities (
    ID          INTEGER PRIMARY KEY AUTOINCREMENT
                        UNIQUE
                        NOT NULL,
    LicenseKey  STRING  NOT NULL,
    PackageGUID STRING  NOT NULL,
    InstanceID  INTEGER NOT NULL
);

CREATE TABLE IF NOT EXISTS DataContainers (
    ID                INTEGER PRIMARY KEY
                              REFERENCES Entities (ID) ON DELETE CASCADE
                                                       ON UPDATE CASCADE,
    DataContainerPath STRING  NOT NULL
);

CREATE TABLE IF NOT EXISTS MappingContainers (
    ID                   INTEGER PRIMARY KEY
                                 REFERENCES Entities (ID) ON DELETE CASCADE
                                                          ON UPDATE CASCADE,
    MappingContainerPath STRING  NOT NULL
);

CREATE TABLE IF NOT EXISTS ValidationContainers (
    ID                      INTEGER REFERENCES Entities (ID) ON DELETE CASCADE
                                                             ON UPDATE CASCADE
                                    PRIMARY KEY,
    ValidationContainerPath STRING  NOT NULL
);

CREATE TABLE IF NOT EXISTS ValidationResults (
    ID                       INTEGER PRIMARY KEY
                                     REFERENCES Entities (ID) ON DELETE CASCADE
                                                              ON UPDATE CASCADE,
    ValidationResultDatabase STRING  UNIQUE
                                     NOT NULL,
    ValidationResultJson     STRING  UNIQUE
                                     NOT NULL,
    ValidationResultExcel    STRING  UNIQUE
                                     NOT NULL
);

CREATE TABLE IF NOT EXISTS VisualExcelResults (
    ID                     INTEGER PRIMARY KEY
                                   REFERENCES Entities (ID) ON DELETE CASCADE
                                                            ON UPDATE CASCADE,
    VisualExcelResultExcel STRING  UNIQUE
                                   NOT NULL
);");
    }

    private void CreateView(IDatabase database)
    {
        // Dropping first makes the view match this definition even when an older one exists. Inner
        // joins mean an entity is listed only once it has a row in all five child tables.
        database.ExecuteNonQuery(@"DROP VIEW IF EXISTS EntitiesInfo;

CREATE VIEW EntitiesInfo AS
    SELECT e.ID,
           e.InstanceID,
           e.PackageGUID,
           dc.DataContainerPath,
           mc.MappingContainerPath,
           vc.ValidationContainerPath,
           vr.ValidationResultDatabase,
           vr.ValidationResultJson,
           vr.ValidationResultExcel,
           ver.VisualExcelResultExcel
      FROM Entities e
           JOIN
           DataContainers dc ON e.ID = dc.ID
           JOIN
           MappingContainers mc ON e.ID = mc.ID
           JOIN
           ValidationContainers vc ON e.ID = vc.ID
           JOIN
           ValidationResults vr ON e.ID = vr.ID
           JOIN
           VisualExcelResults ver ON e.ID = ver.ID");
    }

    private void RemoveLicenseKey(IDatabase database)
    {
        // Runs on every start and copies ID, InstanceID and PackageGUID into a fresh Entities
        // table, so after the first run the CREATE TABLE IF NOT EXISTS above never brings
        // LicenseKey back. Foreign keys are off while Entities is dropped, because a drop deletes
        // its rows first and that would cascade into the child tables. They are switched back on
        // afterwards for this connection, and later cascading deletes rely on that. The rebuilt
        // table has no AUTOINCREMENT, so ReportStorageManager assigns IDs itself.
        database.ExecuteNonQuery(@"PRAGMA foreign_keys = 0;

CREATE TABLE sqlitestudio_temp_table AS SELECT *
                                          FROM Entities;

DROP TABLE Entities;

CREATE TABLE Entities (
    ID          INTEGER PRIMARY KEY
                        UNIQUE
                        NOT NULL,
    InstanceID  INTEGER NOT NULL,
    PackageGUID STRING
);

INSERT INTO Entities (
                         ID,
                         InstanceID,
                         PackageGUID
                     )
                     SELECT ID,
                            InstanceID,
                            PackageGUID
                       FROM sqlitestudio_temp_table;

DROP TABLE sqlitestudio_temp_table;

PRAGMA foreign_keys = 1;");
    }

    #endregion
}
