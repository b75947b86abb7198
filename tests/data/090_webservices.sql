-- What the web services' flat table (052 BFT) reads beyond the files
-- before: the labels it copies (mModule.ModuleLabel and mDimension.DimensionLabel of the open axis'
-- dimension) and the 'BusinessTable' rows of mTemplateOrTable, one per table, named by the code of
-- the RTK table (its DDS structure's table code) under the table group T.
UPDATE mModule SET ModuleLabel = 'Test module' WHERE ModuleID = 1;
UPDATE mDimension SET DimensionLabel = 'Line key' WHERE DimensionID = 3;
INSERT INTO mTemplateOrTable (TemplateOrTableID, TemplateOrTableCode, TemplateOrTableType, ParentTemplateOrTableID, "Order", ConceptID, TemplateOrTableLabel, TaxonomyID) VALUES
    (400, 'T_01.01', 'BusinessTable', 1, 3, NULL, 'Closed table', 1),
    (401, 'T_02.01', 'BusinessTable', 1, 4, NULL, 'Open table', 1);
