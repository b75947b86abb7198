-- What the XBRL import and export read beyond 010_container.sql: the address
-- mappings that lead an imported fact (context + metric) to its table and column, in both layouts,
-- and the multi-currency configuration view (no multi-currency here: no row).
--
-- Hashes: MD5 of the ASCII text, read as a signed little-endian BigInteger and stored as its
-- ToByteArray bytes. Metric: "prefix:code". Context: its elements ordered by dimension, joined
-- with "|"; an explicit element gives "dimension|member", a typed one its dimension alone.
--   tst_met:mi1             X'0E65B6F5CD4889AD4EF3E2C37D7431C1'
--   tst_met:pi1             X'8759050C48138B70E83CBD26E12BFF47'
--   tst_met:ei1             X'1BA22A19AC6A59EEC99F0FDCD4353BC1'
--   tst_dim:BAS|tst_BA:x1   X'0C291AD857CC3008476856A580CAA360'   (T 01.01 r0010)
--   tst_dim:BAS|tst_BA:x2   X'6A92041E2BE93D7091B1339A611EE39B'   (T 01.01 r0020)
--   tst_dim:KEY             X'8369CE5AA54197B5AE0E22C5099292DC'   (T 02.01, any key)
-- Addresses: the DDS fact tables T__<TableID>__F1; a column is named by the database IDs of its
-- cell's closed-axis ordinates ("1_3" = c0010 + r0010).

-- Older layout (V1): one row per context, metric and address.
CREATE TABLE ContextAddressMapping (
    ContextID BLOB,
    MetricID  BLOB,
    [Table]   TEXT,
    [Column]  TEXT
);
INSERT INTO ContextAddressMapping VALUES
    (X'0C291AD857CC3008476856A580CAA360', X'0E65B6F5CD4889AD4EF3E2C37D7431C1', 'T__1__F1', '1_3'),
    (X'0C291AD857CC3008476856A580CAA360', X'8759050C48138B70E83CBD26E12BFF47', 'T__1__F1', '2_3'),
    (X'6A92041E2BE93D7091B1339A611EE39B', X'0E65B6F5CD4889AD4EF3E2C37D7431C1', 'T__1__F1', '1_4'),
    (X'8369CE5AA54197B5AE0E22C5099292DC', X'0E65B6F5CD4889AD4EF3E2C37D7431C1', 'T__2__F1', '5'),
    (X'8369CE5AA54197B5AE0E22C5099292DC', X'1BA22A19AC6A59EEC99F0FDCD4353BC1', 'T__2__F1', '6');

-- Newer layout (V2), read by column position; its Datapoint_Address_Dimension_Member table is what
-- selects it. Every Dimension row is a special dimension: none here.
CREATE TABLE Context (
    ID           INTEGER PRIMARY KEY,
    Context_Hash BLOB
);
CREATE TABLE Metric (
    ID          INTEGER PRIMARY KEY,
    Metric_Hash BLOB
);
CREATE TABLE Datapoint (
    ID         INTEGER PRIMARY KEY,
    Context_ID INTEGER REFERENCES Context (ID),
    Metric_ID  INTEGER REFERENCES Metric (ID)
);
CREATE TABLE Address (
    ID          INTEGER PRIMARY KEY,
    Table_ID    INTEGER,
    Column_Name TEXT
);
CREATE TABLE Datapoint_Address (
    ID           INTEGER PRIMARY KEY,
    Datapoint_ID INTEGER REFERENCES Datapoint (ID),
    Address_ID   INTEGER REFERENCES Address (ID)
);
CREATE TABLE Dimension (
    ID             INTEGER PRIMARY KEY,
    Dimension_Code TEXT
);
CREATE TABLE Member (
    ID          INTEGER PRIMARY KEY,
    Member_Code TEXT
);
CREATE TABLE Dimension_Member (
    ID           INTEGER PRIMARY KEY,
    Dimension_ID INTEGER REFERENCES Dimension (ID),
    Member_ID    INTEGER REFERENCES Member (ID)
);
CREATE TABLE Datapoint_Address_Dimension_Member (
    Datapoint_Address_ID INTEGER REFERENCES Datapoint_Address (ID),
    Dimension_Member_ID  INTEGER REFERENCES Dimension_Member (ID)
);
INSERT INTO Context VALUES
    (1, X'0C291AD857CC3008476856A580CAA360'),
    (2, X'6A92041E2BE93D7091B1339A611EE39B'),
    (3, X'8369CE5AA54197B5AE0E22C5099292DC');
INSERT INTO Metric VALUES
    (1, X'0E65B6F5CD4889AD4EF3E2C37D7431C1'),
    (2, X'8759050C48138B70E83CBD26E12BFF47'),
    (3, X'1BA22A19AC6A59EEC99F0FDCD4353BC1');
INSERT INTO Datapoint VALUES (1, 1, 1), (2, 1, 2), (3, 2, 1), (4, 3, 1), (5, 3, 3);
INSERT INTO Address VALUES (1, 1, '1_3'), (2, 1, '2_3'), (3, 1, '1_4'), (4, 2, '5'), (5, 2, '6');
INSERT INTO Datapoint_Address VALUES (1, 1, 1), (2, 2, 2), (3, 3, 3), (4, 4, 4), (5, 5, 5);

CREATE VIEW vwMultiCurrencyConfiguration AS
SELECT NULL AS CurrencyDimensionID, NULL AS CurrencyApproachDiemensionID, NULL AS CurrencyApporachMemberID
WHERE 0;
