-- What the older extractor (013, VELMELIN.OLDDPM.Model.Extractor.DpmDb) reads beyond 010_container.sql:
-- the *Label/*Description columns of the EIOPA layout, mOwner.ConceptID, mTemplateOrTable.TaxonomyID,
-- mTaxonomy.FromDate/ToDate, mAxisOrdinate.IsRowKey/TypeOfKey and mOrdinateCategorisation.Source
-- (NULL = read, like 'MD'). It has no mRelease, so 013 takes its queries without releases.
ALTER TABLE mOwner ADD COLUMN ConceptID INTEGER;
ALTER TABLE mReportingFramework ADD COLUMN FrameworkLabel TEXT;
ALTER TABLE mTaxonomy ADD COLUMN TaxonomyLabel TEXT;
ALTER TABLE mTaxonomy ADD COLUMN FromDate TEXT;
ALTER TABLE mTaxonomy ADD COLUMN ToDate TEXT;
ALTER TABLE mModule ADD COLUMN ModuleLabel TEXT;
ALTER TABLE mTemplateOrTable ADD COLUMN TemplateOrTableLabel TEXT;
ALTER TABLE mTemplateOrTable ADD COLUMN TaxonomyID INTEGER REFERENCES mTaxonomy (TaxonomyID);
ALTER TABLE mAxis ADD COLUMN AxisLabel TEXT;
ALTER TABLE mAxisOrdinate ADD COLUMN OrdinateLabel TEXT;
ALTER TABLE mAxisOrdinate ADD COLUMN IsRowKey INTEGER;
ALTER TABLE mAxisOrdinate ADD COLUMN TypeOfKey TEXT;
ALTER TABLE mOrdinateCategorisation ADD COLUMN Source TEXT;
ALTER TABLE mDomain ADD COLUMN DomainLabel TEXT;
ALTER TABLE mDomain ADD COLUMN DomainDescription TEXT;
ALTER TABLE mMember ADD COLUMN MemberLabel TEXT;
ALTER TABLE mDimension ADD COLUMN DimensionLabel TEXT;
ALTER TABLE mDimension ADD COLUMN DimensionDescription TEXT;
ALTER TABLE mHierarchy ADD COLUMN HierarchyLabel TEXT;
ALTER TABLE mHierarchy ADD COLUMN HierarchyDescription TEXT;
ALTER TABLE mHierarchyNode ADD COLUMN HierarchyNodeLabel TEXT;

UPDATE mTemplateOrTable SET TaxonomyID = 1;
UPDATE mAxisOrdinate SET IsRowKey = 0;
UPDATE mAxisOrdinate SET IsRowKey = 1, TypeOfKey = 'PK' WHERE OrdinateID = 7;

-- 013 reads an ordinate's categorisation through its member (inner join), so the key column's
-- typed categorisation names a member of the typed domain; it has no concept, so the newer
-- extractor (which reads only members with a concept) keeps it typed.
INSERT INTO mMember (MemberID, DomainID, MemberCode, MemberXBRLCode, IsDefaultMember, ConceptID) VALUES (100, 3, 'x0', 'tst_typ:x0', 0, NULL);
UPDATE mOrdinateCategorisation SET MemberID = 100 WHERE OrdinateID = 7;
