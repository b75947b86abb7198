using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using Microsoft.Extensions.Logging;
using SqlKata.Compilers;
using System.Collections.Concurrent;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;

/// <summary>
/// Hierarchy node extractor driven by the teh list of hierarchies
/// </summary>
public sealed class HierarchyBasedHierarchyNodeExtractor : HierarchyNodeExtractorBase<int>
{
    /// <summary>
    /// Child hierarchy node extractor
    /// </summary>
    private readonly IParentBasedModelExtractor<
        (int HierarchyID, int MemberID),
        (int HierarchyID, int MemberID),
        IHierarchyNode> _hierarchyNodeExtractor;

    /// <summary>
    /// Initializes an instance of <see cref="HierarchyBasedHierarchyNodeExtractor"/>.
    /// </summary>
    /// <param name="compiler">Query compiler</param>
    /// <param name="dbConnection">DB connection to be used by this model extractor.</param>
    /// <param name="logger">To log what happens.</param>
    /// <param name="objectCache">Object cache.</param>
    /// <param name="memberResolver">To resolve members.</param>
    /// <param name="conceptProxyFactory">Concept proxy factory.</param>
    /// <param name="hierarchyNodeExtractor">Child hierarchy node extractor.</param>
    /// <param name="dataReaderHelper">To help extracting values out of data readers.</param>
    public HierarchyBasedHierarchyNodeExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<HierarchyBasedHierarchyNodeExtractor> logger,
        ConcurrentDictionary<(int HierarchyID, int MemberID), IHierarchyNode> objectCache,
        IMemberResolver memberResolver,
        IConceptProxyFactory<QName> conceptProxyFactory,
        IDataReaderHelper dataReaderHelper,
        IParentBasedModelExtractor<
            (int HierarchyID, int MemberID),
            (int HierarchyID, int MemberID),
            IHierarchyNode> hierarchyNodeExtractor)
        : base(compiler, dbConnection, logger, objectCache, memberResolver, conceptProxyFactory, dataReaderHelper)
    {
        // Only the first level of a hierarchy is read here; each node's own children come through
        // this nested extractor, keyed by hierarchy and member.
        _hierarchyNodeExtractor = hierarchyNodeExtractor;
    }

    /// <inheritdoc/>
    public override IEnumerable<IHierarchyNode> GetChildHierarchyNodes((int HierarchyID, int MemberID) id) => _hierarchyNodeExtractor.GetMappedChildren(id);

    /// <inheritdoc/>
    public override SqlKata.Query GetChildrenIDsQuery() => new SqlKata.Query()
        .From("mHierarchyNode")
        .Select("HierarchyID")
        .Select("MemberID")
        .Where("mHierarchyNode.Level", 1);

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object>
    {
        ["HierarchyID"] = parentID
    };
}
