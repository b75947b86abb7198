-- Validation rules and their views. In the program they come from the
-- validation container, attached as [Validation], and ValidationRuleEnabledSetting from the attached
-- ValidationRulesEnabledSettings.db (WPF) or the web service's main database; neither engine names
-- the schema, so here they sit in the one container. The engines create vValidationRuleResults.
--
-- Each rule stores precompiled SQL that reads report @INSTANCE from the T__ data tables and returns
-- Result (1 pass, 0 fail), Expression, Formula, Left, Right, Scope, Context. Scope holds the
-- addresses of the rule's variables, each {t:TABLE,y:ROW,x:COLUMN}, as 123's results grid reads
-- them. For report 100:
--   v0001_m (T 01.01)          r0020/c0010 >= r0010/c0010: 2500 >= 1500.25, passes;
--   v0002_m (T 01.01, T 02.01) r0020/c0010 = r0010/c0010 + sum(T 02.01 c0020): 2500 = 1800.25, fails;
--   v0003_m (T 02.01)          c0020 > 0 on each line, passes; prerequisite 1: T 02.01 is filed;
--   v0004_m (T 01.01)          reads a data table this container lacks: its SQL fails and is skipped.

CREATE TABLE vValidationRuleExpressions (
    ValidationID   INTEGER PRIMARY KEY,
    ValidationCode TEXT UNIQUE NOT NULL,
    SQL            TEXT,
    ErrorMessage   TEXT,
    IsEnabled      BOOLEAN,
    Rule           TEXT,
    "Join"         TEXT
);
CREATE TABLE vValidationRuleTables (
    ValidationID INTEGER REFERENCES vValidationRuleExpressions (ValidationID),
    TableID      INTEGER,
    ModuleID     INTEGER,
    Severity     TEXT
);
CREATE TABLE vValidationRuleToPrerequisites (
    ValidationID                  INTEGER REFERENCES vValidationRuleExpressions (ValidationID),
    ValidationRulePrerequisitesID INTEGER
);
CREATE TABLE PrerequisitesResults (
    PrerequisitesID INTEGER,
    InstanceID      INTEGER,
    Result          INTEGER
);
-- One statement per line: the engines split the text on line breaks.
CREATE TABLE vPrerequisitesQuery (
    PrerequisitesTableQuery TEXT
);
CREATE TABLE ValidationRuleEnabledSetting (
    ValidationContainerName TEXT,
    ValidationRuleCode      TEXT,
    IsEnabled               BOOLEAN,
    UNIQUE (ValidationContainerName, ValidationRuleCode)
);
-- Cross-report rules (none here): the engines create these three when missing.
CREATE TABLE vReferenceIndicator (
    ID                 INTEGER PRIMARY KEY AUTOINCREMENT,
    ReferenceIndicator STRING UNIQUE
);
CREATE TABLE vValidationReferenceIndicator (
    ValidationID         INTEGER REFERENCES vValidationRuleExpressions (ValidationID),
    ReferenceIndicatorID INTEGER REFERENCES vReferenceIndicator (ID),
    PRIMARY KEY (ValidationID, ReferenceIndicatorID)
);
CREATE TABLE dInstanceReferenceIndicator (
    MainInstanceID       INTEGER REFERENCES dInstance (InstanceID) ON DELETE CASCADE ON UPDATE CASCADE,
    ReferencedInstanceID INTEGER REFERENCES dInstance (InstanceID) ON DELETE CASCADE ON UPDATE CASCADE,
    ReferenceIndicatorID INTEGER,
    UNIQUE (MainInstanceID, ReferenceIndicatorID)
);
CREATE TABLE vValidationRuleRelativeTaxonomy (
    ValidationID INTEGER REFERENCES vValidationRuleExpressions (ValidationID),
    TaxonomyID   INTEGER
);

INSERT INTO vValidationRuleExpressions (ValidationID, ValidationCode, SQL, ErrorMessage, IsEnabled, Rule, "Join") VALUES
    (1, 'v0001_m',
     'SELECT intervalArithmeticGreaterEqual(intervalArithmeticGetValueDecimal(f."1_4", ''T 01.01'', ''Monetary''), intervalArithmeticGetValueDecimal(f."1_3", ''T 01.01'', ''Monetary'')), f."1_4" || '' >= '' || f."1_3", ''{t:T 01.01, y:r0020, x:c0010} >= {t:T 01.01, y:r0010, x:c0010}'', f."1_4", f."1_3", ''{t:T 01.01,y:r0020,x:c0010}, {t:T 01.01,y:r0010,x:c0010}'', NULL FROM T__1__C c JOIN T__1__F1 f ON f.PK_ID = c.PK_ID WHERE c.INSTANCE = @INSTANCE',
     'The second row must not be less than the first.', 1,
     '{t:T 01.01, y:r0020, x:c0010} >= {t:T 01.01, y:r0010, x:c0010}', NULL),
    (2, 'v0002_m',
     'SELECT intervalArithmeticEqual(intervalArithmeticGetValueDecimal(f."1_4", ''T 01.01'', ''Monetary''), intervalArithmeticAdd(intervalArithmeticGetValueDecimal(f."1_3", ''T 01.01'', ''Monetary''), s.Total)), f."1_4" || '' = '' || f."1_3" || '' + '' || s.Amount, ''{t:T 01.01, y:r0020, x:c0010} = {t:T 01.01, y:r0010, x:c0010} + sum({t:T 02.01, x:c0020})'', f."1_4", f."1_3" + s.Amount, ''{t:T 01.01,y:r0020,x:c0010}, {t:T 01.01,y:r0010,x:c0010}, {t:T 02.01,x:c0020}'', NULL FROM T__1__C c JOIN T__1__F1 f ON f.PK_ID = c.PK_ID, (SELECT intervalArithmeticSum(intervalArithmeticGetValueDecimal(o."5", ''T 02.01'', ''Monetary'')) AS Total, sum(o."5") AS Amount FROM T__2__C k JOIN T__2__F1 o ON o.PK_ID = k.PK_ID WHERE k.INSTANCE = @INSTANCE) s WHERE c.INSTANCE = @INSTANCE',
     'The second row must equal the first plus the lines of T 02.01.', 1,
     '{t:T 01.01, y:r0020, x:c0010} = {t:T 01.01, y:r0010, x:c0010} + sum({t:T 02.01, x:c0020})', NULL),
    (3, 'v0003_m',
     'SELECT intervalArithmeticGreater(intervalArithmeticGetValueDecimal(o."5", ''T 02.01'', ''Monetary''), intervalArithmeticGetValueDecimal(0, ''T 02.01'', ''Monetary'')), o."5" || '' > 0'', ''{t:T 02.01, x:c0020} > 0'', o."5", 0, ''{t:T 02.01,x:c0020}'', ''{t:T 02.01, x:c0010}="'' || k."7" || ''"'' FROM T__2__C k JOIN T__2__F1 o ON o.PK_ID = k.PK_ID WHERE k.INSTANCE = @INSTANCE',
     'Each line''s amount must be positive.', 1,
     '{t:T 02.01, x:c0020} > 0', NULL),
    (4, 'v0004_m',
     'SELECT intervalArithmeticGreaterEqual(intervalArithmeticGetValueDecimal(f."1_5", ''T 01.01'', ''Monetary''), intervalArithmeticGetValueDecimal(0, ''T 01.01'', ''Monetary'')), f."1_5" || '' >= 0'', ''{t:T 01.01, y:r0030, x:c0010} >= 0'', f."1_5", 0, ''{t:T 01.01,y:r0030,x:c0010}'', NULL FROM T__1__C c JOIN T__1__F2 f ON f.PK_ID = c.PK_ID WHERE c.INSTANCE = @INSTANCE',
     'The third row must not be negative.', 1,
     '{t:T 01.01, y:r0030, x:c0010} >= 0', NULL);
INSERT INTO vValidationRuleTables (ValidationID, TableID, ModuleID, Severity) VALUES
    (1, 1, 1, 'Error'),
    (2, 1, 1, 'Error'),
    (2, 2, 1, 'Error'),
    (3, 2, 1, 'Warning'),
    (4, 1, 1, 'Error');
INSERT INTO vValidationRuleToPrerequisites (ValidationID, ValidationRulePrerequisitesID) VALUES (3, 1);
INSERT INTO vPrerequisitesQuery (PrerequisitesTableQuery) VALUES (
'DELETE FROM PrerequisitesResults;
INSERT INTO PrerequisitesResults (PrerequisitesID, InstanceID, Result) SELECT 1, i.InstanceID, EXISTS (SELECT 1 FROM dFilingIndicator fi WHERE fi.InstanceID = i.InstanceID AND fi.TableID = 2 AND fi.Filed) FROM dInstance i;
');
