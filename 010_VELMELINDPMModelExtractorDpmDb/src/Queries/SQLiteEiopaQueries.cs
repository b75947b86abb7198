/*
 * Holds the SQL text the extractor runs against a DPM database, one read-only property per query,
 * exposed through IQuerySet. Where a model class reads a query's rows, it reads columns by
 * position, so reordering, adding or removing a selected column breaks that class unless both
 * change together. The two table-group queries are virtual. MsSqlEiopaQueries overrides them with
 * T-SQL text and inherits every other query unchanged.
 */
using System;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Queries
{
    internal class SQLiteEiopaQueries : IQuerySet
    {
        /// <summary>
        /// Returns one row per axis of each table in each taxonomy. The left joins keep axes with
        /// no open-axis value restriction and leave their hierarchy, member and domain columns
        /// NULL. The CASE turns the presence of a restriction into IsSemiOpenAxis. An axis with
        /// several restriction rows appears once per restriction. Rows are sorted by table, then by
        /// axis order.
        /// </summary>
        public string AxesQuery =>
            @"SELECT tt.TaxonomyID,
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
        /// Only categorisations whose Source is 'MD' or NULL are kept. The inner joins drop any
        /// categorisation without a matching dimension, domain or member. The owner prefix comes
        /// through the member's concept and is NULL when either link is missing.
        /// </summary>
        public string CategorisationsQuery =>
            @"SELECT oc.OrdinateID,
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
        /// The inner join drops concepts with no matching owner row.
        /// </summary>
        public string ConceptsQuery =>
            @"SELECT c.ConceptID,
       c.OwnerID,
       c.CreationDate,
       c.ModificationDate,
       c.FromDate,
       c.ToDate,
       o.OwnerPrefix
  FROM mConcept c
       JOIN
       mOwner o ON c.OwnerID = o.OwnerID";

        public string DimensionsQuery =>
            @"SELECT DimensionID AS ID,
       DimensionLabel,
       DimensionCode,
       DimensionDescription,
       DomainID,
       IsTypedDimension,
       ConceptID
FROM mDimension";

        /// <summary>
        /// Takes one positional parameter, the domain code. It returns the same columns as
        /// DomainsQuery but without the ConceptID filter.
        /// </summary>
        public string DomainByCodeQuery =>
            @"SELECT DomainID AS ID,
       DomainCode,
       DomainLabel,
       DomainDescription,
       DataType,
       IsTypedDomain,
       ConceptID
FROM mDomain
WHERE DomainCode=?";

        public string DomainsQuery =>
            @"SELECT DomainID AS ID,
       DomainCode,
       DomainLabel,
       DomainDescription,
       DataType,
       IsTypedDomain,
       ConceptID
FROM mDomain
WHERE ConceptID IS NOT NULL";

        public string FrameworksQuery =>
            @"SELECT FrameworkID AS ID,
       FrameworkCode,
       FrameworkLabel,
       ConceptID
FROM mReportingFramework";

        public string HierarchiesQuery =>
            @"SELECT HierarchyID AS ID,
       HierarchyCode,
       HierarchyLabel,
       DomainID,
       HierarchyDescription,
       ConceptID
FROM mHierarchy";

        /// <summary>
        /// Sorted by Order alone, across all hierarchies together, not per hierarchy.
        /// </summary>
        public string HierarchyNodesQuery =>
            @"SELECT HierarchyID,
       MemberID,
       IsAbstract,
       ComparisonOperator,
       UnaryOperator,
       [Order],
       Level,
       ParentMemberID,
       HierarchyNodeLabel,
       ConceptID
  FROM mHierarchyNode
 ORDER BY [Order]";

        /// <summary>
        /// DISTINCT gives each ISO code once, and only languages used by at least one translation
        /// appear.
        /// </summary>
        public string LanguagesQuery =>
            @"SELECT DISTINCT IsoCode
  FROM mConceptTranslation ct
       JOIN
       mLanguage l ON ct.LanguageID = l.LanguageID";

        /// <summary>
        /// Both filters matter, because mMember.Build reads DomainID and ConceptID as plain
        /// integers.
        /// </summary>
        public string MembersQuery =>
            @"SELECT MemberID  AS ID,
       DomainID,
       MemberCode,
       MemberLabel,
       IsDefaultMember,
       ConceptID
FROM mMember
WHERE ConceptID IS NOT NULL AND DomainID IS NOT NULL
";

        /// <summary>
        /// Returns the codes of dimensions whose domain holds at least one metric's member. The
        /// subquery is the same set as MetricDomainsQuery, and the match is by domain code, not by
        /// ID.
        /// </summary>
        public string MetricDimensionsQuery =>
            @"SELECT dim.DimensionCode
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
        /// GROUP BY returns each domain code once, even when many metrics share a domain.
        /// </summary>
        public string MetricDomainsQuery =>
            @"SELECT d.DomainCode
  FROM mMetric met
       JOIN
       mMember mem ON met.CorrespondingMemberID = mem.MemberID
       JOIN
       mDomain d ON d.DomainID = mem.DomainID
 GROUP BY DomainCode";

        /// <summary>
        /// ID is the metric's corresponding member ID. Hierarchy and domain come through left joins
        /// and are NULL when the metric references none. The inner join to mConcept drops metrics
        /// whose member has no concept.
        /// </summary>
        public string MetricsQuery =>
            @"SELECT met.CorrespondingMemberID AS ID,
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
       c.ConceptID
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

        public string ModulesQuery =>
            @"SELECT ModuleID AS ID,
       ModuleCode,
       ModuleLabel,
       TaxonomyID,
       ConceptID,
       XBRLSchemaRef
  FROM mModule";

        /// <summary>
        /// Links each module to its business templates, in module order. The left joins map a
        /// template to its annotated table in the same taxonomy and leave TableID NULL when there
        /// is none. A template with several annotated tables yields one row for each.
        /// </summary>
        public string ModuleTableGroupsQuery =>
            @"SELECT mbt.ModuleID,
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
        /// Joins the axis only to add its label as the last column. Rows are sorted by ordinate
        /// order across all axes.
        /// </summary>
        public string OrdinatesQuery =>
            @"SELECT ao.OrdinateID AS ID,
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

        public string OwnersQuery =>
            @"SELECT o.OwnerID AS ID,
       o.OwnerName,
       o.OwnerNamespace,
       o.OwnerLocation,
       o.OwnerPrefix,
       o.OwnerCopyright,
       o.ParentOwnerID,
       o.ConceptID
  FROM mOwner o";

        /// <summary>
        /// Returns shaded cells on closed axes, each with its table, taxonomy, ordinate,
        /// abstract-header flag and axis orientation. A table in several taxonomies repeats its
        /// cells once per taxonomy, and a cell repeats once per position.
        /// </summary>
        public string ShadedCellsQuery =>
            @"SELECT tab.TableID,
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
        /// Uses the same shading and closed-axis filter as ShadedCellsQuery but returns only the
        /// distinct ordinate IDs, without table or taxonomy.
        /// </summary>
        public string ShadedPositionsQuery =>
            @"SELECT DISTINCT ao.OrdinateID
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
        /// Returns every entry except annotated and business tables. IFNULL maps a missing parent
        /// to -1, so root entries read as -1. IFNULL is SQLite syntax, and MsSqlEiopaQueries
        /// overrides this property with isnull.
        /// </summary>
        public virtual string TableGroupsBusinessQuery =>
            @"SELECT tt.TaxonomyID,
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
        /// Type is 'group' when at least one entry names this one as its parent, else 'table', and
        /// the WHERE keeps only groups. An entry with two children counts 2, which is above 0, so
        /// it is kept; a childless entry gets 'table' and is dropped. The WHERE refers to the
        /// output alias, which SQLite accepts.
        /// </summary>
        public virtual string TableGroupsLeafQuery =>
            @"SELECT tt.TaxonomyID,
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
        /// For each table in a taxonomy, climbs from its annotated table to the parent template and
        /// returns that parent's details with the table's filing indicator. A parent with several
        /// annotated tables appears once per table.
        /// </summary>
        public string TablesBusinessQuery =>
            @"SELECT tt.TaxonomyID,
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
        /// ID here is the mTable ID, while code, label, parent and concept come from the annotated
        /// template in the same taxonomy. A missing parent becomes -1.
        /// </summary>
        public string TablesLeafQuery =>
            @"SELECT tt.TaxonomyID,
       t.TableID AS ID,
       tem.TemplateOrTableCode,
       tem.TemplateOrTableLabel,
       IFNULL(tem.ParentTemplateOrTableID, -1),
       tem.ConceptID,
       t.XbrlFilingIndicatorCode
  FROM mTable t
       JOIN
       mTaxonomyTable tt ON t.TableID = tt.TableID
       JOIN
       mTemplateOrTable tem ON tem.TemplateOrTableID = tt.AnnotatedTableID AND tem.TaxonomyID = tt.TaxonomyID
 ORDER BY tem.[Order]";

        public string TaxonomiesQuery =>
            @"SELECT TaxonomyID AS ID,
       FrameworkID,
       TaxonomyCode,
       TaxonomyLabel,
       Version,
       PublicationDate,
       TechnicalStandard,
       ConceptID,
       FromDate,
       ToDate
FROM mTaxonomy
";

        public string TranslationsQuery =>
            @"SELECT ct.Text,
       l.IsoCode,
       ct.ConceptID,
       ct.Role
  FROM mConceptTranslation ct
       JOIN
       mLanguage l ON l.LanguageID = ct.LanguageID";

        /// <summary>
        /// Same as TranslationsQuery but with Role fixed to 'label'. The column layout is
        /// unchanged, so mConceptTranslation.Build reads either query.
        /// </summary>
        public string OldTranslationsQuery =>
            @"SELECT ct.Text,
       l.IsoCode,
       ct.ConceptID,
       'label' as Role
  FROM mConceptTranslation ct
       JOIN
       mLanguage l ON l.LanguageID = ct.LanguageID";
    }
}
