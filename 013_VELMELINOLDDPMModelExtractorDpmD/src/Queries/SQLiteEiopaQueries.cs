/*
 * Holds the SQL text for every model element that IQuerySet asks for. Build methods read the
 * result columns by position, so the SELECT order of each query is a contract; for example,
 * OrdinatesQuery must match mAxisOrdinate.Build. Each Extended variant adds a release code through
 * LEFT JOINs on mConceptToRelease and mRelease, and several base queries select NULL as Release so
 * that they return the same columns. The two table-group queries are virtual, and
 * MsSqlEiopaQueries overrides them with T-SQL.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Queries
{
    [ExcludeFromCodeCoverage]
    internal class SQLiteEiopaQueries : IQuerySet
    {
        /// <summary>
        /// Returns one row per axis, table and taxonomy. IsSemiOpenAxis is 1 when the axis has a
        /// row in mOpenAxisValueRestriction. The LEFT JOINs keep axes that have no restriction, and
        /// those rows have NULL hierarchy, member and domain columns.
        /// </summary>
        public string AxesQuery => @"SELECT tt.TaxonomyID,
       t.TableID,
       a.AxisID AS ID,
       a.AxisOrientation,
       a.AxisLabel,
       a.IsOpenAxis,
       a.ConceptID,
       ta.[Order],
       CAST (CASE WHEN oavr.AxisID IS NULL THEN 0 ELSE 1 END AS bit) AS IsSemiOpenAxis,
       h.HierarchyID,
       h.HierarchyCode,
       m.MemberID,
       m.MemberCode,
       d.DomainID,
       d.DomainCode,
       oavr.IsStartingMemberIncluded
  FROM mAxis a
       JOIN
       mTableAxis ta ON a.AxisID = ta.AxisID
       JOIN
       mTable t ON ta.TableID = t.TableID
       JOIN
       mTaxonomyTable tt ON tt.TableID = t.TableID
       LEFT JOIN
       mOpenAxisValueRestriction oavr ON oavr.AxisID = a.AxisID
       LEFT JOIN
       mHierarchy h ON h.HierarchyID = oavr.HierarchyID
       LEFT JOIN
       mDomain d ON d.DomainID = h.DomainID
       LEFT JOIN
       mMember m ON m.MemberID = oavr.HierarchyStartingMemberID
 ORDER BY ta.TableID,
          ta.[Order];";

        /// <summary>
        /// Same columns as AxesQuery with a.OptionalKey appended last, so the first sixteen
        /// positions stay the same. The query needs an OptionalKey column on mAxis.
        /// </summary>
        public string AxesWithOptionalKeyColumnQuery => @"SELECT tt.TaxonomyID,
       t.TableID,
       a.AxisID AS ID,
       a.AxisOrientation,
       a.AxisLabel,
       a.IsOpenAxis,
       a.ConceptID,
       ta.[Order],
       CAST (CASE WHEN oavr.AxisID IS NULL THEN 0 ELSE 1 END AS bit) AS IsSemiOpenAxis,
       h.HierarchyID,
       h.HierarchyCode,
       m.MemberID,
       m.MemberCode,
       d.DomainID,
       d.DomainCode,
       oavr.IsStartingMemberIncluded,
       a.OptionalKey
  FROM mAxis a
       JOIN
       mTableAxis ta ON a.AxisID = ta.AxisID
       JOIN
       mTable t ON ta.TableID = t.TableID
       JOIN
       mTaxonomyTable tt ON tt.TableID = t.TableID
       LEFT JOIN
       mOpenAxisValueRestriction oavr ON oavr.AxisID = a.AxisID
       LEFT JOIN
       mHierarchy h ON h.HierarchyID = oavr.HierarchyID
       LEFT JOIN
       mDomain d ON d.DomainID = h.DomainID
       LEFT JOIN
       mMember m ON m.MemberID = oavr.HierarchyStartingMemberID
 ORDER BY ta.TableID,
          ta.[Order];";

        /// <summary>
        /// Keeps only categorisations whose Source is 'MD' or NULL. The member must exist, but
        /// OwnerPrefix is NULL when the member has no concept or the concept has no owner.
        /// </summary>
        public string CategorisationsQuery => @"SELECT oc.OrdinateID,
       di.DimensionID,
       do.DomainID,
       do.DomainCode,
       m.MemberID,
       m.MemberCode,
       oc.Source,
       o.OwnerPrefix
  FROM mOrdinateCategorisation oc
       JOIN
       mDimension di ON di.DimensionID = oc.DimensionID
       JOIN
       mDomain do ON do.DomainID = di.DomainID
       JOIN
       mMember m ON oc.MemberID=m.MemberID
       LEFT JOIN
       mConcept c ON m.ConceptID = c.ConceptID
       LEFT JOIN
       mOwner o ON c.OwnerID = o.OwnerID
 WHERE oc.Source = 'MD' OR 
       oc.Source IS NULL";

        /// <summary>
        /// Adds the release code as a ninth column; a concept linked to two releases yields two
        /// rows for the same categorisation.
        /// </summary>
        public string ExtendedCategorisationsQuery => @"SELECT oc.OrdinateID,
       di.DimensionID,
       do.DomainID,
       do.DomainCode,
       m.MemberID,
       m.MemberCode,
       oc.Source,
       o.OwnerPrefix,
       mr.Code as Release
  FROM mOrdinateCategorisation oc
       JOIN
       mDimension di ON di.DimensionID = oc.DimensionID
       JOIN
       mDomain do ON do.DomainID = di.DomainID
       JOIN
       mMember m ON oc.MemberID=m.MemberID
       LEFT JOIN
       mConcept c ON m.ConceptID = c.ConceptID
       LEFT JOIN
       mOwner o ON c.OwnerID = o.OwnerID
              LEFT JOIN
mConceptToRelease mcr ON c.ConceptID = mcr.ConceptId
LEFT JOIN
mRelease mr ON mr.Id = mcr.ReleaseId
 WHERE oc.Source = 'MD' OR 
       oc.Source IS NULL";

        /// <summary>
        /// The inner join on mOwner drops concepts that have no owner. The NULL Release keeps the
        /// same eight columns as ExtendedConceptsQuery.
        /// </summary>
        public string ConceptsQuery => @"SELECT c.ConceptID,
       c.OwnerID,
       c.CreationDate,
       c.ModificationDate,
       c.FromDate,
       c.ToDate,
       o.OwnerPrefix,
       NULL as Release
  FROM mConcept c
       JOIN
       mOwner o ON c.OwnerID = o.OwnerID";

        public string ExtendedConceptsQuery => @"SELECT c.ConceptID,
       c.OwnerID,
       c.CreationDate,
       c.ModificationDate,
       c.FromDate,
       c.ToDate,
       o.OwnerPrefix,
       mr.Code as Release
  FROM mConcept c
       JOIN
       mOwner o ON c.OwnerID = o.OwnerID
       LEFT JOIN
       mConceptToRelease mcr ON c.ConceptID = mcr.ConceptId
       LEFT JOIN
       mRelease mr ON mr.Id = mcr.ReleaseId;
";

        /// <summary>
        /// The NULL Release gives this query the same layout as ExtendedDimensionsQuery.
        /// </summary>
        public string DimensionsQuery => @"SELECT DimensionID AS ID,
       DimensionLabel,
       DimensionCode,
       DimensionDescription,
       DomainID,
       IsTypedDimension,
       ConceptID,
         NULL as Release
FROM mDimension";

        /// <summary>
        /// The single positional parameter takes the domain code and is matched exactly.
        /// </summary>
        public string DomainByCodeQuery => @"SELECT DomainID AS ID,
       DomainCode,
       DomainLabel,
       DomainDescription,
       DataType,
       IsTypedDomain,
       ConceptID
FROM mDomain
WHERE DomainCode=?";

        /// <summary>
        /// Domains with no concept are left out.
        /// </summary>
        public string DomainsQuery => @"SELECT DomainID AS ID,
       DomainCode,
       DomainLabel,
       DomainDescription,
       DataType,
       IsTypedDomain,
       ConceptID
FROM mDomain
WHERE ConceptID IS NOT NULL";

        /// <summary>
        /// The NULL Release matches the column layout of ExtendedFrameworksQuery.
        /// </summary>
        public string FrameworksQuery => @"SELECT FrameworkID AS ID,
       FrameworkCode,
       FrameworkLabel,
       ConceptID,
         NULL as Release
FROM mReportingFramework";

        public string HierarchiesQuery => @"SELECT HierarchyID AS ID,
       HierarchyCode,
       HierarchyLabel,
       DomainID,
       HierarchyDescription,
       ConceptID,
         NULL as Release
FROM mHierarchy";

        /// <summary>
        /// Orders by the node's Order across all hierarchies, not within each hierarchy.
        /// </summary>
        public string HierarchyNodesQuery => @"SELECT HierarchyID,
       MemberID,
       IsAbstract,
       ComparisonOperator,
       UnaryOperator,
       [Order],
       Level,
       ParentMemberID,
       HierarchyNodeLabel,
       ConceptID,
NULL as Release
  FROM mHierarchyNode
 ORDER BY [Order]";

        /// <summary>
        /// Lists only languages that have at least one translation, each ISO code once.
        /// </summary>
        public string LanguagesQuery => @"SELECT DISTINCT IsoCode
  FROM mConceptTranslation ct
       JOIN
       mLanguage l ON ct.LanguageID = l.LanguageID";

        /// <summary>
        /// Members that lack a concept or a domain are left out.
        /// </summary>
        public string MembersQuery => @"SELECT MemberID  AS ID,
       DomainID,
       MemberCode,
       MemberLabel,
       IsDefaultMember,
       ConceptID
FROM mMember
WHERE ConceptID IS NOT NULL AND DomainID IS NOT NULL
";

        /// <summary>
        /// Returns the codes of dimensions whose domain is the domain of some metric's member. The
        /// inner GROUP BY only removes duplicate codes.
        /// </summary>
        public string MetricDimensionsQuery => @"SELECT dim.DimensionCode
  FROM mDimension dim
       JOIN
       mDomain dom ON dim.DomainID = dom.DomainID
 WHERE DomainCode IN (
           SELECT DomainCode
             FROM mMetric met
                  JOIN
                  mMember mem ON met.CorrespondingMemberID = mem.MemberID
                  JOIN
                  mDomain d ON mem.DomainID = d.DomainID
            GROUP BY DomainCode
       )";

        /// <summary>
        /// One row per domain code that holds a metric's member.
        /// </summary>
        public string MetricDomainsQuery => @"SELECT d.DomainCode
  FROM mMetric met
       JOIN
       mMember mem ON met.CorrespondingMemberID = mem.MemberID
       JOIN
       mDomain d ON d.DomainID = mem.DomainID
 GROUP BY DomainCode";

        /// <summary>
        /// ID is the metric's member ID. The referenced hierarchy and domain are LEFT JOINs, so
        /// they come back NULL when the metric has none, while the member and its concept must
        /// exist.
        /// </summary>
        public string MetricsQuery => @"SELECT met.CorrespondingMemberID AS ID,
       met.DataType,
       met.FlowType,
       met.BalanceType,
       met.IsStartingMemberIncluded,
       d.DomainCode,
       d.DomainID,
       h.HierarchyCode,
       h.HierarchyID,
       met.HierarchyStartingMemberID,
       m.MemberCode,
       m.MemberLabel,
       c.ConceptID,
NULL as Release
  FROM mMetric met
       LEFT JOIN
       mHierarchy h ON met.ReferencedHierarchyID = h.HierarchyID
       JOIN
       mMember m ON met.CorrespondingMemberID = m.MemberID
       LEFT JOIN
       mDomain d ON met.ReferencedDomainID = d.DomainID
       JOIN
       mConcept c ON m.ConceptID = c.ConceptID
";

        public string ModulesQuery => @"SELECT ModuleID AS ID,
       ModuleCode,
       ModuleLabel,
       TaxonomyID,
       ConceptID,
       XBRLSchemaRef
  FROM mModule";

        /// <summary>
        /// Read by mModuleTable.Build. TableID is NULL when the template has no annotated table in
        /// the same taxonomy, and a template with two such tables yields two rows.
        /// </summary>
        public string ModuleTableGroupsQuery => @"SELECT mbt.ModuleID,
       tt.TaxonomyID,
       tt.TemplateOrTableCode,
       tt.TemplateOrTableID AS ID,
       tab.TableID
  FROM mModuleBusinessTemplate mbt
       JOIN
       mTemplateOrTable tt ON mbt.BusinessTemplateID = tt.TemplateOrTableID
       LEFT JOIN
       mTaxonomyTable tata ON tt.TemplateOrTableID = tata.AnnotatedTableID AND tt.TaxonomyID = tata.TaxonomyID
       LEFT JOIN
       mTable tab ON tata.TableID = tab.TableID
 ORDER BY mbt.[Order]";

        /// <summary>
        /// Column order matches the indices 0 to 10 read by mAxisOrdinate.Build, so columns must
        /// not be reordered or inserted here without changing Build.
        /// </summary>
        public string OrdinatesQuery => @"SELECT ao.OrdinateID AS ID,
       ao.AxisID,
       ao.OrdinateLabel,
       ao.OrdinateCode,
       ao.IsAbstractHeader,
       ao.IsRowKey,
       ao.[Order],
       ao.ParentOrdinateID,
       ao.ConceptID,
       ao.TypeOfKey,
       a.AxisLabel
  FROM mAxisOrdinate ao
       JOIN
       mAxis a ON a.AxisID = ao.AxisID
 ORDER BY ao.[Order]";

        public string OwnersQuery => @"SELECT o.OwnerID AS ID,
       o.OwnerName,
       o.OwnerNamespace,
       o.OwnerLocation,
       o.OwnerPrefix,
       o.OwnerCopyright,
       o.ParentOwnerID,
       o.ConceptID
  FROM mOwner o";

        /// <summary>
        /// One row per shaded cell position on a closed axis, with the table and taxonomy of the
        /// cell.
        /// </summary>
        public string ShadedCellsQuery => @"SELECT tab.TableID,
       tt.TaxonomyID,
       cp.CellID,
       ao.OrdinateID,
       ao.IsAbstractHeader,
       a.AxisOrientation
  FROM mCellPosition cp
       JOIN
       mTableCell tc ON tc.CellID = cp.CellID
       JOIN
       mTable tab ON tab.TableID = tc.TableID
       JOIN
       mTaxonomyTable tt ON tt.TableID = tab.TableID
       JOIN
       mAxisOrdinate ao ON cp.OrdinateID = ao.OrdinateID
       JOIN
       mAxis a ON a.AxisID = ao.AxisID
 WHERE IsShaded = 1 AND 
       IsOpenAxis = 0";

        /// <summary>
        /// Same filter as ShadedCellsQuery, reduced to distinct ordinate IDs without table or
        /// taxonomy.
        /// </summary>
        public string ShadedPositionsQuery => @"SELECT DISTINCT ao.OrdinateID
  FROM mCellPosition cp
       JOIN
       mTableCell tc ON tc.CellID = cp.CellID
       JOIN
       mAxisOrdinate ao ON cp.OrdinateID = ao.OrdinateID
       JOIN
       mAxis a ON a.AxisID = ao.AxisID
 WHERE IsShaded = 1 AND 
       IsOpenAxis = 0
";

        /// <summary>
        /// A missing parent becomes -1, so top-level groups have a non-NULL Parent. Annotated and
        /// business tables are left out.
        /// </summary>
        public virtual string TableGroupsBusinessQuery => @"SELECT tt.TaxonomyID,
       tt.TemplateOrTableID AS ID,
       IFNULL(tt.ParentTemplateOrTableID, -1) AS Parent,
       tt.TemplateOrTableCode,
       tt.TemplateOrTableLabel,
       tt.TemplateOrTableType,
       tt.ConceptID
FROM mTemplateOrTable tt
WHERE tt.TemplateOrTableType NOT IN ('AnnotatedTable', 'BusinessTable') 
ORDER BY tt.[Order]";

        /// <summary>
        /// Type is 'group' when a template has children, so a template with three children gives
        /// count 3 &gt; 0 and is kept, while a childless one gives 'table' and is filtered out.
        /// Filtering on the alias Type depends on SQLite accepting it in WHERE, which is why the
        /// T-SQL override uses EXISTS.
        /// </summary>
        public virtual string TableGroupsLeafQuery => @"SELECT tt.TaxonomyID,
       tt.TemplateOrTableID AS ID,
       IFNULL(tt.ParentTemplateOrTableID, -1) AS Parent,
       tt.TemplateOrTableCode,
       tt.TemplateOrTableLabel,
       tt.TemplateOrTableType,
       tt.ConceptID,
       CASE WHEN (
                     SELECT count( * ) 
                       FROM mTemplateOrTable innerTT
                      WHERE innerTT.ParentTemplateOrTableID = tt.TemplateOrTableID
                 )
>          0 THEN 'group' ELSE 'table' END AS Type
  FROM mTemplateOrTable tt
 WHERE Type = 'group'
 ORDER BY tt.[Order]";

        /// <summary>
        /// Returns the parent business template of each annotated table. A business template with
        /// several tables repeats once per table, and ParentTemplateOrTableID is not replaced by -1
        /// as in the leaf query.
        /// </summary>
        public string TablesBusinessQuery => @"SELECT tt.TaxonomyID,
       busTem.TemplateOrTableID AS ID,
       busTem.TemplateOrTableCode,
       busTem.TemplateOrTableLabel,
       busTem.ParentTemplateOrTableID,
       busTem.ConceptID,
       t.XbrlFilingIndicatorCode
  FROM mTable t
       JOIN
       mTaxonomyTable tt ON t.TableID = tt.TableID
       JOIN
       mTemplateOrTable tem ON tem.TemplateOrTableID = tt.AnnotatedTableID
       JOIN
       mTemplateOrTable busTem ON busTem.TemplateOrTableID = tem.ParentTemplateOrTableID
 ORDER BY busTem.[Order]";

        /// <summary>
        /// ID is the table ID and not the template ID. The fifth column has no alias and is -1 when
        /// the template has no parent. The template join also matches taxonomy.
        /// </summary>
        public string TablesLeafQuery => @"SELECT tt.TaxonomyID,
       t.TableID AS ID,
       tem.TemplateOrTableCode,
       tem.TemplateOrTableLabel,
       IFNULL(tem.ParentTemplateOrTableID, -1),
       tem.ConceptID,
       t.XbrlFilingIndicatorCode,
NULL as Release
  FROM mTable t
       JOIN
       mTaxonomyTable tt ON t.TableID = tt.TableID
       JOIN
       mTemplateOrTable tem ON tem.TemplateOrTableID = tt.AnnotatedTableID AND tem.TaxonomyID = tt.TaxonomyID
 ORDER BY tem.[Order]";

        public string TaxonomiesQuery => @"SELECT TaxonomyID AS ID,
       FrameworkID,
       TaxonomyCode,
       TaxonomyLabel,
       Version,
       PublicationDate,
       TechnicalStandard,
       ConceptID,
       FromDate,
       ToDate,
       NULL AS [Release]
FROM mTaxonomy
";

        /// <summary>
        /// Column order matches mConceptTranslation.Build: text, ISO code, concept ID, role.
        /// </summary>
        public string TranslationsQuery => @"SELECT ct.Text,
       l.IsoCode,
       ct.ConceptID,
       ct.Role
  FROM mConceptTranslation ct
       JOIN
       mLanguage l ON l.LanguageID = ct.LanguageID";

        /// <summary>
        /// Fills the fourth column with the constant 'label' instead of ct.Role, so
        /// mConceptTranslation.Build still reads a string at index 3.
        /// </summary>
        public string OldTranslationsQuery => @"SELECT ct.Text,
       l.IsoCode,
       ct.ConceptID,
       'label' as Role
  FROM mConceptTranslation ct
       JOIN
       mLanguage l ON l.LanguageID = ct.LanguageID";

        public string ContainsReleasesQuery => @"SELECT * from mRelease;";

        /// <summary>
        /// Same as MetricsQuery except that the fourteenth column is the release code; a concept in
        /// two releases yields two rows for one metric.
        /// </summary>
        public string ExtendedMetricsQuery => @"SELECT met.CorrespondingMemberID AS ID,
       met.DataType,
       met.FlowType,
       met.BalanceType,
       met.IsStartingMemberIncluded,
       d.DomainCode,
       d.DomainID,
       h.HierarchyCode,
       h.HierarchyID,
       met.HierarchyStartingMemberID,
       m.MemberCode,
       m.MemberLabel,
       c.ConceptID,
       mr.Code AS [Release]
  FROM mMetric met
       LEFT JOIN
       mHierarchy h ON met.ReferencedHierarchyID = h.HierarchyID
       JOIN
       mMember m ON met.CorrespondingMemberID = m.MemberID
       LEFT JOIN
       mDomain d ON met.ReferencedDomainID = d.DomainID
       JOIN
       mConcept c ON m.ConceptID = c.ConceptID
       LEFT JOIN
mConceptToRelease mcr ON c.ConceptID = mcr.ConceptId
LEFT JOIN
mRelease mr ON mr.Id = mcr.ReleaseId;
";

        /// <summary>
        /// The second branch gives each hierarchy that a metric references the domain whose code
        /// matches 'met' (LIKE with no wildcards). UNION removes only identical rows, so a
        /// hierarchy that appears in both branches with different DomainIDs comes back twice.
        /// </summary>
        public string ExtendedHierarchiesQuery => @"SELECT HierarchyID AS ID,
       HierarchyCode,
       HierarchyLabel,
       DomainID,
       HierarchyDescription,
       mh.ConceptID,
       mr.Code AS [Release]
  FROM mHierarchy mh
       LEFT JOIN
       mConceptToRelease mcr ON mh.ConceptID = mcr.ConceptId
       LEFT JOIN
       mRelease mr ON mr.Id = mcr.ReleaseId
union
SELECT mh.HierarchyID AS ID,
       mh.HierarchyCode,
       mh.HierarchyLabel,
       (select DomainID from mDomain md where md.DomainCode like 'met') as DomainID,
       mh.HierarchyDescription,
       mh.ConceptID,
       mr.Code AS [Release]
  FROM mMetric mm
       JOIN
       mHierarchy mh on mm.ReferencedHierarchyID == mh.HierarchyID
       LEFT JOIN
       mConceptToRelease mcr ON mh.ConceptID = mcr.ConceptId
       LEFT JOIN
       mRelease mr ON mr.Id = mcr.ReleaseId;";

        /// <summary>
        /// Same as HierarchyNodesQuery with the node concept's release code in place of NULL.
        /// </summary>
        public string ExtendedHierarchyNodesQuery => @"SELECT HierarchyID,
       MemberID,
       IsAbstract,
       ComparisonOperator,
       UnaryOperator,
       [Order],
       Level,
       ParentMemberID,
       HierarchyNodeLabel,
       mhn.ConceptID,
mr.Code AS [Release]
  FROM mHierarchyNode mhn
LEFT JOIN
mConceptToRelease mcr ON mhn.ConceptID = mcr.ConceptId
LEFT JOIN
mRelease mr ON mr.Id = mcr.ReleaseId
 ORDER BY [Order]";

        /// <summary>
        /// Same layout as DimensionsQuery, with the release code of the dimension's concept.
        /// </summary>
        public string ExtendedDimensionsQuery => @"SELECT DimensionID AS ID,
       DimensionLabel,
       DimensionCode,
       DimensionDescription,
       DomainID,
       IsTypedDimension,
       md.ConceptID,
       mr.Code AS [Release]
  FROM mDimension md
       LEFT JOIN
       mConceptToRelease mcr ON md.ConceptID = mcr.ConceptId
       LEFT JOIN
       mRelease mr ON mr.Id = mcr.ReleaseId;";

        /// <summary>
        /// Same layout as TaxonomiesQuery, with the release code of the taxonomy's concept.
        /// </summary>
        public string ExtendedTaxonomiesQuery => @"SELECT TaxonomyID AS ID,
       FrameworkID,
       TaxonomyCode,
       TaxonomyLabel,
       Version,
       PublicationDate,
       TechnicalStandard,
       tax.ConceptID,
       FromDate,
       ToDate,
       mr.Code AS [Release]
  FROM mTaxonomy tax
       LEFT JOIN
       mConceptToRelease mcr ON mcr.ConceptId = tax.ConceptID
       LEFT JOIN
       mRelease mr ON mr.Id = mcr.ReleaseID;
";

        /// <summary>
        /// Same layout as FrameworksQuery, with the release code of the framework's concept.
        /// </summary>
        public string ExtendedFrameworksQuery => @"SELECT FrameworkID AS ID,
       FrameworkCode,
       FrameworkLabel,
       mrf.ConceptID,
       mr.Code AS [Release]
  FROM mReportingFramework mrf
       LEFT JOIN
       mConceptToRelease mcr ON mcr.ConceptId = mrf.ConceptID
       LEFT JOIN
       mRelease mr ON mr.Id = mcr.ReleaseID;
";

        /// <summary>
        /// The release is taken from the business template's concept, not from the table's concept.
        /// </summary>
        public string ExtendedTablesBusinessQuery => @"SELECT tt.TaxonomyID,
       busTem.TemplateOrTableID AS ID,
       busTem.TemplateOrTableCode,
       busTem.TemplateOrTableLabel,
       busTem.ParentTemplateOrTableID,
       busTem.ConceptID,
       t.XbrlFilingIndicatorCode,
       mr.Code as Release
  FROM mTable t
       JOIN
       mTaxonomyTable tt ON t.TableID = tt.TableID
       JOIN
       mTemplateOrTable tem ON tem.TemplateOrTableID = tt.AnnotatedTableID
       JOIN
       mTemplateOrTable busTem ON busTem.TemplateOrTableID = tem.ParentTemplateOrTableID
       LEFT JOIN
       mConceptToRelease mcr ON mcr.ConceptId = busTem.ConceptID
       LEFT JOIN
       mRelease mr ON mr.ID = mcr.ReleaseID
 ORDER BY busTem.[Order];";

        /// <summary>
        /// The release is taken from the annotated template's concept; the columns otherwise match
        /// TablesLeafQuery.
        /// </summary>
        public string ExtendedTablesLeafQuery => @"SELECT tt.TaxonomyID,
       t.TableID AS ID,
       tem.TemplateOrTableCode,
       tem.TemplateOrTableLabel,
       IFNULL(tem.ParentTemplateOrTableID, -1),
       tem.ConceptID,
       t.XbrlFilingIndicatorCode,
       mr.Code as Release
  FROM mTable t
       JOIN
       mTaxonomyTable tt ON t.TableID = tt.TableID
       JOIN
       mTemplateOrTable tem ON tem.TemplateOrTableID = tt.AnnotatedTableID AND tem.TaxonomyID = tt.TaxonomyID
LEFT JOIN
       mConceptToRelease mcr ON mcr.ConceptId = tem.ConceptID
       LEFT JOIN
       mRelease mr ON mr.ID = mcr.ReleaseID
 ORDER BY tem.[Order]";
    }
}
