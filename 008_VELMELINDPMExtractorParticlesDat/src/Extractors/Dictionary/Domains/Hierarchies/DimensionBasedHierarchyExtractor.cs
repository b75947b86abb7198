/*
 * Finds the hierarchies tied to one dimension and maps them through the shared hierarchy base
 * class, which also receives the hierarchy cache, the node extractor and the concept factory. The
 * ID query collects hierarchy IDs from open axis value restrictions, reaching them through the
 * ordinates and categorisations of the same axis. The parameter dictionary then restricts that
 * query to the requested dimension.
 */
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using System.Collections.Concurrent;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies
{
    public sealed class DimensionBasedHierarchyExtractor : HierarchyExtractorBase, IDimensionBasedHierarchyExtractor
    {
        public DimensionBasedHierarchyExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<DimensionBasedHierarchyExtractor> logger, ConcurrentDictionary<int, IHierarchy> objectCache, IParentBasedModelExtractor<int, (int hierarchyID, int memberID), IHierarchyNode> hierarchyNodeExtractor, IConceptProxyFactory<string> conceptFactory, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger, objectCache, hierarchyNodeExtractor, conceptFactory, dataReaderHelper)
        {
        }
        public override int GetChildID(IDataReader reader)
        {
            // Reads the HierarchyID column that GetChildrenIDsQuery selects, going directly
            // through the reader instead of the data reader helper.
            return reader.GetInt32(reader.GetOrdinal("HierarchyID"));
        }

        public override Query GetChildrenIDsQuery()
        {
            // An axis can have several ordinates, and each ordinate several categorisations, so
            // the joins repeat each hierarchy ID; Distinct returns each one once.
            return new Query()
                .From("mOpenAxisValueRestriction")
                .Join("mAxisOrdinate", "mAxisOrdinate.AxisID", "mOpenAxisValueRestriction.AxisID")
                .Join("mOrdinateCategorisation", "mOrdinateCategorisation.OrdinateID", "mAxisOrdinate.OrdinateID")
                .Select("HierarchyID")
                .Distinct();
        }

        public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
        {
            // The parent ID here is a dimension ID, keyed by the DimensionID column.
            return new Dictionary<string, object>()
            {
                { "DimensionID", parentID }
            };
        }
    }
}
