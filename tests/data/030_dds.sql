-- Reports, filing indicators and the tables that hold a report's data;
-- the Particles (017, 024, 049) and RTK (064, 069, 092, 109) layers read the same
-- tables.
--
-- Content: currencies EUR and USD; report 100 of module MOD, with T 01.01 and T 02.01 filed and filled
--   (T 02.01: one line, key L1). Dictionary rows take IDs from 300 up.
-- Data tables per mTable.TableID: T__{id}__C (PK_ID, INSTANCE, one column per open axis, named by that
--   axis' ordinate ID), T__{id}__F{n} (PK_ID, one column per cell with a metric, named by the IDs of
--   its closed-axis ordinates, sorted and joined by '_'; n counts aDDSInfo.ColumnsPerTable columns).

-- Currencies: domain CU and dimension CUS. The container's currencies are the members of a CU domain
-- whose dimension categorises an ordinate; that ordinate (c0010 of axis 300) is on an axis of no table,
-- so no table's cells change.
INSERT INTO mConcept (ConceptID, OwnerID, CreationDate, ModificationDate, FromDate, ToDate)
WITH RECURSIVE n(ConceptID) AS (SELECT 300 UNION ALL SELECT ConceptID + 1 FROM n WHERE ConceptID < 305)
SELECT ConceptID, 1, '2024-01-01', '2024-01-01', '2024-01-01', NULL FROM n;
INSERT INTO mDomain (DomainID, DomainCode, DomainXBRLCode, DataType, IsTypedDomain, ConceptID) VALUES (300, 'CU', 'tst_exp:CU', NULL, 0, 300);
INSERT INTO mDimension (DimensionID, DimensionCode, DimensionXBRLCode, DomainID, IsTypedDimension, ConceptID) VALUES (300, 'CUS', 'tst_dim:CUS', 300, 0, 301);
INSERT INTO mMember (MemberID, DomainID, MemberCode, MemberXBRLCode, IsDefaultMember, ConceptID) VALUES
    (300, 300, 'EUR', 'tst_CU:EUR', 0, 302),
    (301, 300, 'USD', 'tst_CU:USD', 0, 303);
INSERT INTO mAxis (AxisID, AxisOrientation, IsOpenAxis, OptionalKey, ConceptID) VALUES (300, 'X', 0, NULL, 304);
INSERT INTO mAxisOrdinate (OrdinateID, AxisID, OrdinateCode, IsAbstractHeader, "Order", Level, ParentOrdinateID, ConceptID) VALUES (300, 300, 'c0010', 0, 1, 1, NULL, 305);
INSERT INTO mOrdinateCategorisation (OrdinateID, DimensionID, MemberID) VALUES (300, 300, 300);
INSERT INTO mConceptTranslation (ConceptID, LanguageID, Text, Role) VALUES
    (300, 1, 'Currencies', 'label'),
    (301, 1, 'Currency', 'label'),
    (302, 1, 'Euro', 'label'),
    (303, 1, 'US dollar', 'label'),
    (305, 1, 'Amount in euro', 'label');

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

INSERT INTO aDDSInfo (ColumnsPerTable) VALUES (50);
INSERT INTO dInstance (InstanceID, ModuleID, FileName, EntityName, Timestamp, EntityScheme, EntityIdentifier, PeriodEndDateOrInstant, EntityCurrency)
VALUES (100, 1, '5a4f3c1e-0d6b-4a8e-9c1f-2b7d8e6a0c31', 'Sample entity', '2024-06-30 12:00:00', 'http://standards.iso.org/iso/17442', '5299000000000000TS01', '2023-12-31', 'EUR');
INSERT INTO dFilingIndicator (InstanceID, TableID, Filed) VALUES (100, 1, 1), (100, 2, 1);
INSERT INTO T__1__C VALUES (100, 100);
INSERT INTO T__1__F1 VALUES (100, 1500.25, 2500, 0.125);
INSERT INTO T__2__C VALUES (100, 100, 'L1');
INSERT INTO T__2__F1 VALUES (100, 300, 5);
