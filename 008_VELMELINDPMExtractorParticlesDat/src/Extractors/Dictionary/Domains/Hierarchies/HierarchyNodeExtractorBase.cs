using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Interfaces;
using Microsoft.Extensions.Logging;
using SqlKata.Compilers;
using System.Collections.Concurrent;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;

/// <summary>
/// Hierarchy node extractor using the hierarchy ID and the member ID as a key
/// </summary>
/// <typeparam name="TID">Type of ID</typeparam>
public abstract class HierarchyNodeExtractorBase<TID> : ParentBasedExtractorBase<TID, (int HierarchyID, int MemberID), IHierarchyNode>
{
    /// <summary>
    /// To resolve members
    /// </summary>
    private readonly IMemberResolver _memberResolver;
    
    /// <summary>
    /// To get concepts
    /// </summary>
    private readonly IConceptProxyFactory<QName> _conceptProxyFactory;
    
    /// <summary>
    /// Data reader helper
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;

    /// <summary>
    /// Initializes an instance of <see cref="HierarchyNodeExtractorBase{TID}"/>.
    /// </summary>
    /// <param name="compiler">Query compiler</param>
    /// <param name="dbConnection">DB connection to be used by this model extractor.</param>
    /// <param name="logger">To log what happens.</param>
    /// <param name="objectCache">Object cache.</param>
    /// <param name="memberResolver">To resolve members.</param>
    /// <param name="conceptProxyFactory">Concept proxy factory.</param>
    /// <param name="dataReaderHelper">To help extracting values out of data readers.</param>
    protected HierarchyNodeExtractorBase(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger logger,
        ConcurrentDictionary<(int HierarchyID, int MemberID), IHierarchyNode> objectCache,
        IMemberResolver memberResolver,
        IConceptProxyFactory<QName> conceptProxyFactory,
        IDataReaderHelper dataReaderHelper) : base(
        compiler,
        dbConnection,
        logger,
        objectCache)
    {
        // Members are resolved by MemberID alone; the hierarchy ID in the key only picks out the
        // node row.
        _memberResolver = memberResolver;
        // The concept factory takes the member's code, so a node's concept follows its member
        // rather than a code of its own.
        _conceptProxyFactory = conceptProxyFactory;
        _dataReaderHelper = dataReaderHelper;
    }

    /// <summary>
    /// Gets hierarchy nodes that are children of given parent.
    /// </summary>
    /// <param name="parentID">Parent ID</param>
    /// <returns>Hierarchy nodes that are children of given parent.</returns>
    public abstract IEnumerable<IHierarchyNode> GetChildHierarchyNodes((int HierarchyID, int MemberID) parentID);
    
    /// <inheritdoc/>
    public override (int HierarchyID, int MemberID) GetChildID(IDataReader reader) => (_dataReaderHelper.GetInt32(reader, "HierarchyID"), _dataReaderHelper.GetInt32(reader, "MemberID"));

    /// <inheritdoc/>
    public override IHierarchyNode GetMappedObject((int HierarchyID, int MemberID) id, IDataReader dataReader)
    {
        // The null-forgiving operator assumes every node's MemberID resolves; a missing member
        // fails at the cast below, not here.
        IMember member = _memberResolver.GetMappedObject(id.MemberID)!;

        // Read every column before the reader is disposed further down; once it is disposed none
        // of these values can be fetched.
        string comparisonOperator = _dataReaderHelper.GetString(dataReader, "ComparisonOperator");
        string unaryOperator = _dataReaderHelper.GetString(dataReader, "UnaryOperator");
        bool isAbstract = _dataReaderHelper.GetBoolean(dataReader, "IsAbstract");
        int level = _dataReaderHelper.GetInt32(dataReader, "Level");
        int order = _dataReaderHelper.GetInt32(dataReader, "Order");

        IConcept<QName> concept = _conceptProxyFactory.GetConcept(member.Code, dataReader);
        // The reader is disposed before the children are fetched, so the recursive queries in
        // GetChildHierarchyNodes do not run while this reader is still open.
        dataReader.Dispose();

        // Children are read depth-first through the subclass hook; how deep it recurses depends on
        // how many levels the stored rows have.
        return new HierarchyNode(GetChildHierarchyNodes(id), comparisonOperator, unaryOperator, isAbstract, level, order, member, concept);
    }

    /// <inheritdoc/>
    public override SqlKata.Query GetQuery() => new SqlKata.Query().From("mHierarchyNode")
        .Select("mHierarchyNode.HierarchyID")
        .Select("mHierarchyNode.MemberID")
        .Select("mHierarchyNode.IsAbstract")
        .Select("mHierarchyNode.ComparisonOperator")
        .Select("mHierarchyNode.UnaryOperator")
        .Select("mHierarchyNode.Order")
        .Select("mHierarchyNode.Level")
        .AddConceptQuery("mHierarchyNode", "ConceptID");

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetQueryParameters((int HierarchyID, int MemberID) id) => new Dictionary<string, object>
    {
        ["mHierarchyNode.HierarchyID"] = id.HierarchyID,
        ["mHierarchyNode.MemberID"] = id.MemberID
    };
}
