/*
 * Supplies the query text, one property for each kind of DPM data, that extractors run through the
 * database connector. ShadedCellExtractor, for example, passes ShadedCellsQuery to ExecuteReader
 * and groups the rows it returns.
 */
namespace VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces
{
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

        string AxesQuery { get; }

        string OrdinatesQuery { get; }

        string CategorisationsQuery { get; }

        string ModulesQuery { get; }

        /// <summary>
        /// Run once by ShadedCellExtractor's constructor. Its rows are grouped into sets keyed by a
        /// hash of the taxonomy and table database IDs, and must carry the cell ID, ordinate ID and
        /// abstract flag.
        /// </summary>
        string ShadedCellsQuery { get; }

        string ModuleTableGroupsQuery { get; }

        string OldTranslationsQuery { get; }

        string TranslationsQuery { get; }

        string ConceptsQuery { get; }

        string ShadedPositionsQuery { get; }
    }
}
