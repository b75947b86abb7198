-- The test container: a tiny, unencrypted data-point-model database in the layout of the EBA/EIOPA
-- DPM relational database, as the container extractors read it.
-- Files tests/data/NNN_*.sql are applied in file-name order; later files add what their areas read
-- (ALTER TABLE ... ADD COLUMN for extra columns, further rows with IDs from 100 up).
-- The tables that DatabasePreparer.Prepare() creates (mRelease, mConceptToRelease, mConceptToMatterId,
-- mModuleJsonSchemaRef, mGetNamespacesPrefixes, mMemberCurrencyMapping) are not here: the program
-- creates them. mConceptTranslation keeps exactly these four columns and one text per concept and
-- language, or Prepare() rebuilds it.
--
-- Content: owner "tst"; framework TF, taxonomy TF 1.0.0, module MOD; table group T with
--   T 01.01, closed: X axis c0010 (metric mi1, monetary), c0020 (pi1, percentage);
--            Y axis r0010 (BAS = x1), r0020 (BAS = x2); cells 1-4, r0020/c0020 shaded;
--   T 02.01, open: Y axis open with the key column c0010 (typed dimension KEY, domain ID);
--            X axis c0020 (mi1, monetary), c0030 (ei1, enumeration over hierarchy BA1); cells 5-6.
-- Dictionary: domains MET (metrics), BA (x0 total, default; x1; x2) and typed ID; dimensions MET,
--   BAS and typed KEY; hierarchy BA1: x0 > x1, x2.

CREATE TABLE mOwner (
    OwnerID        INTEGER PRIMARY KEY,
    OwnerName      TEXT,
    OwnerNamespace TEXT,
    OwnerLocation  TEXT,
    OwnerPrefix    TEXT,
    OwnerCopyright TEXT,
    ParentOwnerID  INTEGER REFERENCES mOwner (OwnerID)
);
CREATE TABLE mConcept (
    ConceptID        INTEGER PRIMARY KEY,
    OwnerID          INTEGER NOT NULL REFERENCES mOwner (OwnerID),
    CreationDate     TEXT,
    ModificationDate TEXT,
    FromDate         TEXT,
    ToDate           TEXT
);
CREATE TABLE mLanguage (
    LanguageID INTEGER PRIMARY KEY,
    IsoCode    TEXT
);
CREATE TABLE mConceptTranslation (
    ConceptID  INTEGER REFERENCES mConcept (ConceptID),
    LanguageID INTEGER REFERENCES mLanguage (LanguageID),
    Text       TEXT,
    Role       TEXT
);

-- Reporting requirements
CREATE TABLE mReportingFramework (
    FrameworkID   INTEGER PRIMARY KEY,
    FrameworkCode TEXT,
    ConceptID     INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mTaxonomy (
    TaxonomyID        INTEGER PRIMARY KEY,
    FrameworkID       INTEGER REFERENCES mReportingFramework (FrameworkID),
    TaxonomyCode      TEXT,
    Version           TEXT,
    PublicationDate   TEXT,
    TechnicalStandard TEXT,
    ConceptID         INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mModule (
    ModuleID      INTEGER PRIMARY KEY,
    TaxonomyID    INTEGER REFERENCES mTaxonomy (TaxonomyID),
    ModuleCode    TEXT,
    XBRLSchemaRef TEXT NOT NULL,
    ModuleCSV     BLOB,
    ConceptID     INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mTemplateOrTable (
    TemplateOrTableID       INTEGER PRIMARY KEY,
    TemplateOrTableCode     TEXT,
    TemplateOrTableType     TEXT,
    ParentTemplateOrTableID INTEGER REFERENCES mTemplateOrTable (TemplateOrTableID),
    "Order"                 INTEGER,
    ConceptID               INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mModuleBusinessTemplate (
    ModuleID           INTEGER REFERENCES mModule (ModuleID),
    BusinessTemplateID INTEGER REFERENCES mTemplateOrTable (TemplateOrTableID),
    "Order"            INTEGER
);
CREATE TABLE mTable (
    TableID                 INTEGER PRIMARY KEY,
    TableCode               TEXT,
    XbrlFilingIndicatorCode TEXT,
    TableCSV                BLOB,
    ConceptID               INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mTaxonomyTable (
    TableID          INTEGER REFERENCES mTable (TableID),
    AnnotatedTableID INTEGER REFERENCES mTemplateOrTable (TemplateOrTableID),
    TaxonomyID       INTEGER REFERENCES mTaxonomy (TaxonomyID)
);
CREATE TABLE mAxis (
    AxisID          INTEGER PRIMARY KEY,
    AxisOrientation TEXT,
    IsOpenAxis      INTEGER,
    OptionalKey     INTEGER,
    ConceptID       INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mTableAxis (
    TableID INTEGER REFERENCES mTable (TableID),
    AxisID  INTEGER REFERENCES mAxis (AxisID),
    "Order" INTEGER
);
CREATE TABLE mAxisOrdinate (
    OrdinateID       INTEGER PRIMARY KEY,
    AxisID           INTEGER REFERENCES mAxis (AxisID),
    OrdinateCode     TEXT,
    IsAbstractHeader INTEGER,
    "Order"          INTEGER,
    Level            INTEGER,
    ParentOrdinateID INTEGER REFERENCES mAxisOrdinate (OrdinateID),
    ConceptID        INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mTableCell (
    CellID          INTEGER PRIMARY KEY,
    TableID         INTEGER REFERENCES mTable (TableID),
    IsShaded        INTEGER,
    IsMulticurrency INTEGER
);
CREATE TABLE mCellPosition (
    CellID     INTEGER REFERENCES mTableCell (CellID),
    OrdinateID INTEGER REFERENCES mAxisOrdinate (OrdinateID)
);

-- Dictionary
CREATE TABLE mDomain (
    DomainID       INTEGER PRIMARY KEY,
    DomainCode     TEXT,
    DomainXBRLCode TEXT,
    DataType       TEXT,
    IsTypedDomain  INTEGER,
    ConceptID      INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mMember (
    MemberID        INTEGER PRIMARY KEY,
    DomainID        INTEGER REFERENCES mDomain (DomainID),
    MemberCode      TEXT,
    MemberXBRLCode  TEXT,
    IsDefaultMember INTEGER,
    ConceptID       INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mDimension (
    DimensionID       INTEGER PRIMARY KEY,
    DimensionCode     TEXT,
    DimensionXBRLCode TEXT,
    DomainID          INTEGER REFERENCES mDomain (DomainID),
    IsTypedDimension  INTEGER,
    ConceptID         INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mHierarchy (
    HierarchyID   INTEGER PRIMARY KEY,
    HierarchyCode TEXT,
    DomainID      INTEGER REFERENCES mDomain (DomainID),
    ConceptID     INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mHierarchyNode (
    HierarchyID        INTEGER REFERENCES mHierarchy (HierarchyID),
    MemberID           INTEGER REFERENCES mMember (MemberID),
    ParentMemberID     INTEGER REFERENCES mMember (MemberID),
    IsAbstract         INTEGER,
    ComparisonOperator TEXT,
    UnaryOperator      TEXT,
    "Order"            INTEGER,
    Level              INTEGER,
    ConceptID          INTEGER REFERENCES mConcept (ConceptID)
);
CREATE TABLE mMetric (
    MetricID                  INTEGER PRIMARY KEY,
    CorrespondingMemberID     INTEGER REFERENCES mMember (MemberID),
    DataType                  TEXT,
    FlowType                  TEXT,
    BalanceType               TEXT,
    ReferencedDomainID        INTEGER REFERENCES mDomain (DomainID),
    ReferencedHierarchyID     INTEGER REFERENCES mHierarchy (HierarchyID),
    HierarchyStartingMemberID INTEGER REFERENCES mMember (MemberID),
    IsStartingMemberIncluded  INTEGER
);
CREATE TABLE mOrdinateCategorisation (
    OrdinateID  INTEGER REFERENCES mAxisOrdinate (OrdinateID),
    DimensionID INTEGER REFERENCES mDimension (DimensionID),
    MemberID    INTEGER REFERENCES mMember (MemberID)
);
CREATE TABLE mOpenAxisValueRestriction (
    AxisID                    INTEGER REFERENCES mAxis (AxisID),
    HierarchyID               INTEGER REFERENCES mHierarchy (HierarchyID),
    HierarchyStartingMemberID INTEGER REFERENCES mMember (MemberID),
    IsStartingMemberIncluded  INTEGER
);

-- Every XBRL prefix in use (pfx:code) with a namespace under its owner's: tst_met, tst_dim, tst_BA...
CREATE VIEW vwGetNamespacesPrefixes AS
SELECT DISTINCT SUBSTR(x.XBRLCode, 1, INSTR(x.XBRLCode, ':') - 1) AS Prefix,
       o.OwnerNamespace || '/dict/' || SUBSTR(x.XBRLCode, LENGTH(o.OwnerPrefix) + 2, INSTR(x.XBRLCode, ':') - LENGTH(o.OwnerPrefix) - 2) AS Namespace
FROM (SELECT MemberXBRLCode AS XBRLCode, ConceptID FROM mMember
      UNION ALL SELECT DimensionXBRLCode, ConceptID FROM mDimension
      UNION ALL SELECT DomainXBRLCode, ConceptID FROM mDomain) AS x
JOIN mConcept AS c ON c.ConceptID = x.ConceptID
JOIN mOwner AS o ON o.OwnerID = c.OwnerID
UNION
SELECT 'iso4217', 'http://www.xbrl.org/2003/iso4217';

CREATE TABLE aContainerInfo (
    ContainerName    TEXT,
    ContainerVersion TEXT
);

INSERT INTO aContainerInfo VALUES ('Test container', '1.0.0');
INSERT INTO mOwner VALUES (1, 'Test owner', 'http://www.example.com/xbrl/tst', 'http://www.example.com/xbrl', 'tst', '(C) Test owner', NULL);
INSERT INTO mLanguage VALUES (1, 'en');

-- Concepts 1-19: reporting requirements; 20-35: dictionary.
INSERT INTO mConcept (ConceptID, OwnerID, CreationDate, ModificationDate, FromDate, ToDate)
WITH RECURSIVE n(ConceptID) AS (SELECT 1 UNION ALL SELECT ConceptID + 1 FROM n WHERE ConceptID < 35)
SELECT ConceptID, 1, '2024-01-01', '2024-01-01', '2024-01-01', NULL FROM n;

INSERT INTO mReportingFramework VALUES (1, 'TF', 1);
INSERT INTO mTaxonomy VALUES (1, 1, 'TF', '1.0.0', '2024-01-01', 'ITS', 2);
INSERT INTO mModule VALUES (1, 1, 'MOD', 'http://www.example.com/xbrl/tst/fws/tf/1.0.0/mod/mod.xsd', NULL, 3);
INSERT INTO mTemplateOrTable VALUES
    (1, 'T',       'TableGroup',     NULL, 1, 4),
    (2, 'T 01.01', 'AnnotatedTable', 1,    1, 5),
    (3, 'T 02.01', 'AnnotatedTable', 1,    2, 6);
INSERT INTO mModuleBusinessTemplate VALUES (1, 1, 1);
INSERT INTO mTable VALUES
    (1, 'T 01.01', 'T_01.01', NULL, 7),
    (2, 'T 02.01', 'T_02.01', NULL, 8);
INSERT INTO mTaxonomyTable VALUES (1, 2, 1), (2, 3, 1);
INSERT INTO mAxis VALUES
    (1, 'X', 0, NULL, 9),
    (2, 'Y', 0, NULL, 10),
    (3, 'X', 0, NULL, 11),
    (4, 'Y', 1, 0,    12);
INSERT INTO mTableAxis VALUES (1, 1, 1), (1, 2, 2), (2, 3, 1), (2, 4, 2);
INSERT INTO mAxisOrdinate VALUES
    (1, 1, 'c0010', 0, 1, 1, NULL, 13),
    (2, 1, 'c0020', 0, 2, 1, NULL, 14),
    (3, 2, 'r0010', 0, 1, 1, NULL, 15),
    (4, 2, 'r0020', 0, 2, 1, NULL, 16),
    (5, 3, 'c0020', 0, 1, 1, NULL, 17),
    (6, 3, 'c0030', 0, 2, 1, NULL, 18),
    (7, 4, 'c0010', 0, 1, 1, NULL, 19);
INSERT INTO mTableCell VALUES
    (1, 1, 0, NULL), (2, 1, 0, NULL), (3, 1, 0, NULL), (4, 1, 1, NULL),
    (5, 2, 0, NULL), (6, 2, 0, NULL);
INSERT INTO mCellPosition VALUES
    (1, 3), (1, 1), (2, 3), (2, 2), (3, 4), (3, 1), (4, 4), (4, 2),
    (5, 7), (5, 5), (6, 7), (6, 6);

INSERT INTO mDomain VALUES
    (1, 'MET', 'tst_exp:MET', NULL,     0, 20),
    (2, 'BA',  'tst_exp:BA',  NULL,     0, 21),
    (3, 'ID',  'tst_typ:ID',  'String', 1, 22);
INSERT INTO mDimension VALUES
    (1, 'MET', 'tst_dim:MET', 1, 0, 23),
    (2, 'BAS', 'tst_dim:BAS', 2, 0, 24),
    (3, 'KEY', 'tst_dim:KEY', 3, 1, 25);
INSERT INTO mMember VALUES
    (1, 1, 'mi1', 'tst_met:mi1', 0, 26),
    (2, 1, 'pi1', 'tst_met:pi1', 0, 27),
    (3, 1, 'ei1', 'tst_met:ei1', 0, 28),
    (4, 2, 'x0',  'tst_BA:x0',   1, 29),
    (5, 2, 'x1',  'tst_BA:x1',   0, 30),
    (6, 2, 'x2',  'tst_BA:x2',   0, 31);
INSERT INTO mHierarchy VALUES (1, 'BA1', 2, 32);
INSERT INTO mHierarchyNode VALUES
    (1, 4, NULL, 0, '=',  NULL, 1, 1, 33),
    (1, 5, 4,    0, NULL, '+',  2, 2, 34),
    (1, 6, 4,    0, NULL, '+',  3, 2, 35);
INSERT INTO mMetric VALUES
    (1, 1, 'Monetary',    'Stock', 'Debit', NULL, NULL, NULL, NULL),
    (2, 2, 'Percentage',  'Stock', NULL,    NULL, NULL, NULL, NULL),
    (3, 3, 'Enumeration', 'Stock', NULL,    2,    1,    NULL, 0);
INSERT INTO mOrdinateCategorisation VALUES
    (1, 1, 1), (2, 1, 2), (3, 2, 5), (4, 2, 6),
    (5, 1, 1), (6, 1, 3), (7, 3, NULL);

INSERT INTO mConceptTranslation VALUES
    (1,  1, 'Test framework', 'label'),
    (2,  1, 'Test taxonomy 1.0.0', 'label'),
    (3,  1, 'Test module', 'label'),
    (4,  1, 'Test tables', 'label'),
    (5,  1, 'Balance', 'label'),
    (6,  1, 'Details', 'label'),
    (7,  1, 'Balance', 'label'),
    (8,  1, 'Details', 'label'),
    (13, 1, 'Amount', 'label'),
    (14, 1, 'Share', 'label'),
    (15, 1, 'First basis', 'label'),
    (16, 1, 'Second basis', 'label'),
    (17, 1, 'Amount', 'label'),
    (18, 1, 'Basis', 'label'),
    (19, 1, 'Line identification', 'label'),
    (20, 1, 'Metrics', 'label'),
    (21, 1, 'Basis', 'label'),
    (22, 1, 'Identifier', 'label'),
    (23, 1, 'Metric', 'label'),
    (24, 1, 'Basis', 'label'),
    (25, 1, 'Line identification', 'label'),
    (26, 1, 'Monetary amount', 'label'),
    (27, 1, 'Percentage', 'label'),
    (28, 1, 'Basis of the line', 'label'),
    (29, 1, 'Total', 'label'),
    (30, 1, 'First basis', 'label'),
    (31, 1, 'Second basis', 'label'),
    (32, 1, 'Bases', 'label');
