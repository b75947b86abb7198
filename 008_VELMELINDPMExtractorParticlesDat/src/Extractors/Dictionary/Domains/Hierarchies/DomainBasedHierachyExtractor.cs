/*
 * Lists the hierarchies that belong to one domain and maps them through the shared hierarchy base
 * class, like the dimension-based variant but with a plain query. The ID query reads HierarchyID
 * from mHierarchy, and the parameter dictionary narrows it to rows whose DomainID equals the
 * parent ID.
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
    public sealed class DomainBasedHierachyExtractor : HierarchyExtractorBase, IDomainBasedHierarchyExtractor
    {
        public DomainBasedHierachyExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<DomainBasedHierachyExtractor> logger, ConcurrentDictionary<int, IHierarchy> objectCache, IParentBasedModelExtractor<int, (int hierarchyID, int memberID), IHierarchyNode> hierarchyNodeExtractor, IConceptProxyFactory<string> conceptFactory, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger, objectCache, hierarchyNodeExtractor, conceptFactory, dataReaderHelper)
        {
        }
        public override int GetChildID(IDataReader reader)
        {
            // Reads the HierarchyID column selected by GetChildrenIDsQuery directly by ordinal.
            return reader.GetInt32(reader.GetOrdinal("HierarchyID"));
        }

        public override Query GetChildrenIDsQuery()
        {
            // Reads mHierarchy alone, so each hierarchy row yields one ID and no joins or Distinct
            // are needed.
            return new Query()
                .From("mHierarchy")
                .Select("HierarchyID");
        }

        public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
        {
            // The parent ID passed in is a domain ID.
            return new Dictionary<string, object>() { { "DomainID", parentID } };
        }
    }
}
