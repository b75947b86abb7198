-- Reports, filing indicators and the tables that hold a report's data (notes/excel-dds-licensing.md §3,
-- notes/rtk-data.md §3); the Particles (017, 024, 049) and RTK (064, 069, 092, 109) layers read the same
-- tables.
--
-- Content: currency domain CU (x0 default, EUR, USD) and dimension CUS, which T 02.01 c0020 carries
--   (CUS = EUR), so the container has currencies; report 100 of module MOD, with T 01.01 and T 02.01
--   filed and filled (T 02.01: one line, key L1).
-- Data tables per mTable.TableID: T__{id}__C (PK_ID, INSTANCE, one column per open axis, named by that
--   axis' ordinate ID), T__{id}__F{n} (PK_ID, one column per cell with a metric, named by the IDs of
--   its closed-axis ordinates, sorted and joined by '_'; n counts aDDSInfo.ColumnsPerTable columns).

-- Currencies
INSERT INTO mConcept (ConceptID, OwnerID, CreationDate, ModificationDate, FromDate, ToDate)
WITH RECURSIVE n(ConceptID) AS (SELECT 100 UNION ALL SELECT ConceptID + 1 FROM n WHERE ConceptID < 104)
SELECT ConceptID, 1, '2024-01-01', '2024-01-01', '2024-01-01', NULL FROM n;
INSERT INTO mDomain VALUES (100, 'CU', 'tst_exp:CU', NULL, 0, 100);
INSERT INTO mDimension VALUES (100, 'CUS', 'tst_dim:CUS', 100, 0, 101);
INSERT INTO mMember VALUES
    (100, 100, 'x0',  'tst_CU:x0',  1, 102),
    (101, 100, 'EUR', 'tst_CU:EUR', 0, 103),
    (102, 100, 'USD', 'tst_CU:USD', 0, 104);
INSERT INTO mOrdinateCategorisation VALUES (5, 100, 101);
INSERT INTO mConceptTranslation VALUES
    (100, 1, 'Currencies', 'label'),
    (101, 1, 'Currency', 'label'),
    (102, 1, 'All currencies', 'label'),
    (103, 1, 'Euro', 'label'),
    (104, 1, 'US dollar', 'label');

-- Reports
CREATE TABLE dInstance (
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
-- A missing row means the table is not reported.
CREATE TABLE dFilingIndicator (
    InstanceID INTEGER NOT NULL REFERENCES dInstance (InstanceID) ON DELETE CASCADE,
    TableID    INTEGER NOT NULL REFERENCES mTable (TableID),
    Filed      BOOLEAN NOT NULL,
    PRIMARY KEY (InstanceID, TableID)
);

-- Report data
CREATE TABLE aDDSInfo (
    ColumnsPerTable INTEGER
);
CREATE TABLE T__FactProperty (
    PK_ID      INTEGER NOT NULL,
    TableCode  STRING  NOT NULL,
    ColumnCode STRING  NOT NULL,
    Currency   INTEGER,
    PRIMARY KEY (PK_ID, TableCode, ColumnCode)
);
-- T 01.01: c0010 = 1, c0020 = 2, r0010 = 3, r0020 = 4 (r0020/c0020 is shaded).
CREATE TABLE T__1__C (
    PK_ID    INTEGER PRIMARY KEY,
    INSTANCE INTEGER NOT NULL REFERENCES dInstance (InstanceID) ON DELETE CASCADE
);
CREATE TABLE T__1__F1 (
    PK_ID INTEGER PRIMARY KEY REFERENCES T__1__C (PK_ID) ON DELETE CASCADE,
    "1_3" NUMERIC,
    "1_4" NUMERIC,
    "2_3" NUMERIC
);
-- T 02.01: key c0010 = 7 (open axis), c0020 = 5, c0030 = 6 (a member's ID).
CREATE TABLE T__2__C (
    PK_ID    INTEGER PRIMARY KEY,
    INSTANCE INTEGER NOT NULL REFERENCES dInstance (InstanceID) ON DELETE CASCADE,
    "7"      TEXT
);
CREATE TABLE T__2__F1 (
    PK_ID INTEGER PRIMARY KEY REFERENCES T__2__C (PK_ID) ON DELETE CASCADE,
    "5"   NUMERIC,
    "6"   INTEGER
);

INSERT INTO aDDSInfo VALUES (50);
INSERT INTO dInstance VALUES (100, 1, '5a4f3c1e-0d6b-4a8e-9c1f-2b7d8e6a0c31', 'Sample entity', '2024-06-30 12:00:00', 'http://standards.iso.org/iso/17442', '5299000000000000TS01', '2023-12-31', 'EUR');
INSERT INTO dFilingIndicator VALUES (100, 1, 1), (100, 2, 1);
INSERT INTO T__1__C VALUES (100, 100);
INSERT INTO T__1__F1 VALUES (100, 1500.25, 2500, 0.125);
INSERT INTO T__2__C VALUES (100, 100, 'L1');
INSERT INTO T__2__F1 VALUES (100, 300, 5);
