/*
 * Lists every SQL query the extractor can ask for, as one read-only string property for each kind
 * of concept. An implementation must give a value for every property, including each Extended
 * variant and both translation queries. The IQuerySet is handed to helpers such as
 * IDatabaseVersionHelper together with the database connection.
 */
namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces
{
    /// <summary>
    /// Interface for sql query collection
    /// </summary>
    public interface IQuerySet
    {
        string LanguagesQuery { get; }

        string OwnersQuery { get; }

        string DomainsQuery { get; }

        string DomainByCodeQuery { get; }

        string DimensionsQuery { get; }

        string MembersQuery { get; }

        string HierarchiesQuery { get; }

        string HierarchyNodesQuery { get; }

        string MetricDomainsQuery { get; }

        string MetricDimensionsQuery { get; }

        string MetricsQuery { get; }
        
        string FrameworksQuery { get; }

        string TaxonomiesQuery { get; }

        string TableGroupsBusinessQuery { get; }

        string TablesBusinessQuery { get; }

        string TableGroupsLeafQuery { get; }

        string TablesLeafQuery { get; }

        /// <summary>
        /// IAxesQueryHelper.GetAxesQuery also returns axes query text, but it is a separate
        /// interface, so the two sources are not tied together.
        /// </summary>
        string AxesQuery { get; }

        string OrdinatesQuery { get; }

        string CategorisationsQuery { get; }

        string ModulesQuery { get; }

        string ShadedCellsQuery { get; }

        string ModuleTableGroupsQuery { get; }

        string OldTranslationsQuery { get; }

        string TranslationsQuery { get; }

        string ConceptsQuery { get; }

        string ShadedPositionsQuery { get; }

        /// <summary>
        /// This property shares its name with IDatabaseVersionHelper.ContainsReleases, which
        /// receives this query set alongside the database connection.
        /// </summary>
        string ContainsReleasesQuery { get; }

        string ExtendedCategorisationsQuery { get; }

        string ExtendedConceptsQuery { get; }

        string ExtendedMetricsQuery { get; }

        string ExtendedHierarchyNodesQuery { get; }

        string ExtendedHierarchiesQuery { get; }

        string ExtendedDimensionsQuery { get; }

        string ExtendedTaxonomiesQuery { get; }

        string ExtendedFrameworksQuery { get; }

        string ExtendedTablesBusinessQuery { get; }

        string ExtendedTablesLeafQuery { get; }
    }
}
