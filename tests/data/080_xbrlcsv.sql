-- What the XBRL-CSV export and import (038/041) read beyond 010_container.sql: the
-- module's and the tables' XBRL-CSV JSON, stored as UTF-8 blobs in mModule.ModuleCSV and mTable.TableCSV
-- (both columns are in 010; DatabasePreparer would add them otherwise). mModuleJsonSchemaRef is created
-- by DatabasePreparer and left empty, so the module's JSON schema reference is its XBRLSchemaRef with
-- .xsd replaced by .json (.../mod/mod.json): report.json "extends" it.
--
-- The mapping type is chosen per module from its owner and framework (040 TableMappingTypeResolver):
-- owner "tst" gives the row-column-based layout, so both tables are described in it here:
--   T 01.01 (closed): one column per cell, keyed "row_column";
--   T 02.01 (open): its key column c0010 has no dimensions, so it is a context column; the cells are
--     keyed by their column code.
-- The dimension-based layout (an "eba" module: datapoints by dimensions, typed keys in factValue) is
-- tried by XbrlCsvExportImportTests on its own copy of the container.
-- The module JSON's namespaces also give the prefixes of the entity scheme (lei) and of currencies.

UPDATE mModule SET ModuleCSV = CAST('{
  "documentInfo": {
    "documentType": "https://xbrl.org/2021/xbrl-csv",
    "namespaces": {
      "lei": "http://standards.iso.org/iso/17442",
      "iso4217": "http://www.xbrl.org/2003/iso4217",
      "tst_met": "http://www.example.com/xbrl/tst/dict/met",
      "tst_dim": "http://www.example.com/xbrl/tst/dict/dim",
      "tst_BA": "http://www.example.com/xbrl/tst/dict/BA"
    },
    "taxonomy": [ "http://www.example.com/xbrl/tst/fws/tf/1.0.0/mod/mod.xsd" ]
  },
  "tables": {
    "t_01.01": { "template": "T_01.01", "url": "t_01.01.csv" },
    "t_02.01": { "template": "T_02.01", "url": "t_02.01.csv" }
  }
}' AS BLOB) WHERE ModuleID = 1;

UPDATE mTable SET TableCSV = CAST('{
  "documentInfo": { "namespaces": { "tst_met": "http://www.example.com/xbrl/tst/dict/met", "tst_dim": "http://www.example.com/xbrl/tst/dict/dim", "tst_BA": "http://www.example.com/xbrl/tst/dict/BA" } },
  "tableTemplates": { "T_01.01": { "columns": {
    "r0010_c0010": { "decimals": "$decimalsMonetary", "dimensions": { "concept": "tst_met:mi1", "tst_dim:BAS": "tst_BA:x1" } },
    "r0010_c0020": { "decimals": "$decimalsPercentage", "dimensions": { "concept": "tst_met:pi1", "tst_dim:BAS": "tst_BA:x1" } },
    "r0020_c0010": { "decimals": "$decimalsMonetary", "dimensions": { "concept": "tst_met:mi1", "tst_dim:BAS": "tst_BA:x2" } }
  } } }
}' AS BLOB) WHERE TableID = 1;

UPDATE mTable SET TableCSV = CAST('{
  "documentInfo": { "namespaces": { "tst_met": "http://www.example.com/xbrl/tst/dict/met", "tst_dim": "http://www.example.com/xbrl/tst/dict/dim" } },
  "tableTemplates": { "T_02.01": { "columns": {
    "c0010": { },
    "c0020": { "decimals": "$decimalsMonetary", "dimensions": { "concept": "tst_met:mi1", "tst_dim:KEY": "$c0010" } },
    "c0030": { "dimensions": { "concept": "tst_met:ei1", "tst_dim:KEY": "$c0010" } }
  } } }
}' AS BLOB) WHERE TableID = 2;
