-- The Visual Excel template: a workbook stored per taxonomy, which the
-- Visual Excel export (132) reads by TaxonomyCode and Version. The tests write it (Excel/VisualExcelTemplate.cs).
ALTER TABLE mTaxonomy ADD COLUMN ExcelTemplate BLOB;

-- Labels of the hierarchy nodes of BA1 (concepts 33-35): the datapoint list writes an enumeration as
-- the label of its node in the metric's hierarchy.
INSERT INTO mConceptTranslation (ConceptID, LanguageID, Text, Role) VALUES
    (33, 1, 'All bases', 'label'),
    (34, 1, 'Basis one', 'label'),
    (35, 1, 'Basis two', 'label');
