using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using Microsoft.Extensions.Logging;
using SqlKata.Compilers;
using System.Collections.Concurrent;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;

/// <summary>
/// Hierarchy extractor
/// </summary>
public abstract class HierarchyExtractorBase : ParentBasedExtractorBase<int, int, IHierarchy>
{
    /// <summary>
    /// Hierarchy node extractor
    /// </summary>
    private readonly IParentBasedModelExtractor<int, (int HierarchyID, int MemberID), IHierarchyNode> _hierarchyNodeExtractor;
    
    /// <summary>
    /// Concept factory
    /// </summary>
    private readonly IConceptProxyFactory<string> _conceptFactory;
    
    /// <summary>
    /// To help extract from data reader
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;

    /// <summary>
    /// Initializes an instance of <see cref="HierarchyExtractorBase"/>.
    /// </summary>
    /// <param name="compiler">Compiled that matches provider</param>
    /// <param name="dbConnection">DB connection to be used by this model extractor.</param>
    /// <param name="logger">To log what happens.</param>
    /// <param name="objectCache">Object cache.</param>
    /// <param name="hierarchyNodeExtractor">Hierarchy node extractor</param>
    /// <param name="conceptFactory">Proxy to concepts</param>
    /// <param name="dataReaderHelper">To help extracting values out of data readers.</param>
    public HierarchyExtractorBase(Compiler compiler, IDbConnection dbConnection, ILogger<HierarchyExtractorBase> logger, ConcurrentDictionary<int, IHierarchy> objectCache, IParentBasedModelExtractor<int, (int HierarchyID, int MemberID), IHierarchyNode> hierarchyNodeExtractor, IConceptProxyFactory<string> conceptFactory, IDataReaderHelper dataReaderHelper) : 
        base(compiler, dbConnection, logger, objectCache)
    {
        // The node extractor is keyed by hierarchy ID, so the hierarchy's own ID selects its
        // top-level nodes when a hierarchy is mapped.
        _hierarchyNodeExtractor = hierarchyNodeExtractor;
        // The concept is looked up by the HierarchyCode column, so GetQuery must keep selecting
        // HierarchyCode along with the concept columns.
        _conceptFactory = conceptFactory;
        // Every reader value goes through this helper, which keeps column-name lookups in one
        // place for all extractors.
        _dataReaderHelper = dataReaderHelper;
    }

    /// <inheritdoc/>
    public override IHierarchy GetMappedObject(int id, IDataReader dataReader) => new Hierarchy(_hierarchyNodeExtractor.GetMappedChildren(id), _conceptFactory.GetConcept(_dataReaderHelper.GetString(dataReader, "HierarchyCode"), dataReader));

    /// <inheritdoc/>
    public override SqlKata.Query GetQuery() => new SqlKata.Query().From("mHierarchy")
        .Select("HierarchyID")
        .Select("HierarchyCode")
        .AddConceptQuery("mHierarchy", "ConceptID");

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id) => new Dictionary<string, object>
    {
        ["mHierarchy.HierarchyID"] = id
    };
}
