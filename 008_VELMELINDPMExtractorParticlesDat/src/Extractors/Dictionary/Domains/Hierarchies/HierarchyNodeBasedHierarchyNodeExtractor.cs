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
/// Hierarchy node extractor driven by the teh list of hierarchy nodes
/// </summary>
public sealed class HierarchyNodeBasedHierarchyNodeExtractor : HierarchyNodeExtractorBase<(int HierarchyID, int MemberID)>
{
    /// <summary>
    /// Initializes an instance of <see cref="HierarchyNodeBasedHierarchyNodeExtractor"/>.
    /// </summary>
    /// <param name="compiler">Query compiler</param>
    /// <param name="dbConnection">DB connection to be used by this model extractor.</param>
    /// <param name="logger">To log what happens.</param>
    /// <param name="objectCache">Object cache.</param>
    /// <param name="memberResolver">To resolve members.</param>
    /// <param name="conceptProxyFactory">Concept proxy factory.</param>
    /// <param name="dataReaderHelper">To help extracting values out of data readers.</param>
    public HierarchyNodeBasedHierarchyNodeExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<HierarchyNodeBasedHierarchyNodeExtractor> logger, ConcurrentDictionary<(int HierarchyID, int MemberID), IHierarchyNode> objectCache, IMemberResolver memberResolver, IConceptProxyFactory<QName> conceptProxyFactory, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger, objectCache, memberResolver, conceptProxyFactory, dataReaderHelper)
    {
    }

    /// <inheritdoc/>
    public override IEnumerable<IHierarchyNode> GetChildHierarchyNodes((int HierarchyID, int MemberID) parentID) => GetMappedChildren(parentID);

    /// <inheritdoc/>
    public override SqlKata.Query GetChildrenIDsQuery() => new SqlKata.Query().From("mHierarchyNode")
        .Select("HierarchyID")
        .Select("MemberID");

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters((int HierarchyID, int MemberID) parentID) => new Dictionary<string, object>
    {
        ["HierarchyID"] = parentID.HierarchyID,
        ["ParentMemberID"] = parentID.MemberID
    };
}
