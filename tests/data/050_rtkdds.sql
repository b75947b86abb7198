-- What the RTK data layer (064 DDS structure builder, 069 filing indicators, 092 reports, 109 DDS
-- repository) reads and writes. The tables are the ones 030_dds.sql creates
-- for the Particles layer, in the same layout (CREATE TABLE IF NOT EXISTS, so either file may come
-- first); rows here take IDs from 200 up.
--
-- Content: report 200 of module MOD with two lines in the open table T 02.01 (keys A1, A2) and its
-- filing indicator; T 01.01 empty.
-- RTK names the data tables per mTable.TableID: T__{id}__C (PK_ID first, INSTANCE, one column per
-- open axis named by its "DB" code, the ordinate ID), T__{id}__F{n} (one column per unshaded cell,
-- named by its closed-ordinate IDs, sorted and joined by '_'; n counts aDDSInfo.ColumnsPerTable).
CREATE TABLE IF NOT EXISTS dInstance (
    InstanceID             INTEGER PRIMARY KEY AUTOINCREMENT,
    ModuleID               INTEGER NOT NULL REFERENCES mModule (ModuleID),
    FileName               TEXT,
    EntityName             TEXT,
    Timestamp              TEXT,
    EntityScheme           TEXT,
    EntityIdentifier       TEXT,
    PeriodEndDateOrInstant TEXT,
    EntityCurrency         TEXT
);
CREATE TABLE IF NOT EXISTS dFilingIndicator (
    InstanceID INTEGER NOT NULL REFERENCES dInstance (InstanceID) ON DELETE CASCADE,
    TableID    INTEGER NOT NULL REFERENCES mTable (TableID),
    Filed      BOOLEAN NOT NULL,
    PRIMARY KEY (InstanceID, TableID)
);
CREATE TABLE IF NOT EXISTS aDDSInfo (
    ColumnsPerTable INTEGER
);
CREATE TABLE IF NOT EXISTS T__FactProperty (
    PK_ID      INTEGER NOT NULL,
    TableCode  STRING  NOT NULL,
    ColumnCode STRING  NOT NULL,
    Currency   INTEGER,
    PRIMARY KEY (PK_ID, TableCode, ColumnCode)
);
CREATE TABLE IF NOT EXISTS T__1__C (
    PK_ID    INTEGER PRIMARY KEY,
    INSTANCE INTEGER NOT NULL REFERENCES dInstance (InstanceID) ON DELETE CASCADE
);
CREATE TABLE IF NOT EXISTS T__1__F1 (
    PK_ID INTEGER PRIMARY KEY REFERENCES T__1__C (PK_ID) ON DELETE CASCADE,
    "1_3" NUMERIC,
    "1_4" NUMERIC,
    "2_3" NUMERIC
);
CREATE TABLE IF NOT EXISTS T__2__C (
    PK_ID    INTEGER PRIMARY KEY,
    INSTANCE INTEGER NOT NULL REFERENCES dInstance (InstanceID) ON DELETE CASCADE,
    "7"      TEXT
);
CREATE TABLE IF NOT EXISTS T__2__F1 (
    PK_ID INTEGER PRIMARY KEY REFERENCES T__2__C (PK_ID) ON DELETE CASCADE,
    "5"   NUMERIC,
    "6"   INTEGER
);

INSERT INTO aDDSInfo (ColumnsPerTable) SELECT 50 WHERE NOT EXISTS (SELECT 1 FROM aDDSInfo);
INSERT INTO dInstance (InstanceID, ModuleID, FileName, EntityName, Timestamp, EntityScheme, EntityIdentifier, PeriodEndDateOrInstant, EntityCurrency)
VALUES (200, 1, NULL, 'RTK entity', '2024-06-30 12:00:00', 'http://standards.iso.org/iso/17442', '5299000000000000TS20', '2024-06-30', 'EUR');
INSERT INTO dFilingIndicator (InstanceID, TableID, Filed) VALUES (200, 2, 1);
INSERT INTO T__2__C (PK_ID, INSTANCE, "7") VALUES (200, 200, 'A1'), (201, 200, 'A2');
INSERT INTO T__2__F1 (PK_ID, "5", "6") VALUES (200, 10, 5), (201, 20, 6);
