using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Dimensions;
using VELMELIN.DPM.Model.Dictionary.Domains;
using Microsoft.Extensions.Logging;
using SqlKata.Compilers;
using SqlKata.Extensions;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Dimensions;

/// <summary>
/// Explicit dimension extractor
/// </summary>
public sealed class ExplicitDimensionExtractor : ParentBasedExtractorBase<int, int, IExplicitDimension>
{
    /// <summary>
    /// QName helper
    /// </summary>
    private readonly IQNameHelper _qNameHelper;
    
    /// <summary>
    /// To help extracting values out of data readers
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;

    /// <summary>
    /// To extract domains
    /// </summary>
    private readonly IModelExtractor<int, IExplicitDomain> _domainExtractor;
    
    /// <summary>
    /// To extract dimension hierarchies
    /// </summary>
    private readonly IDimensionBasedHierarchyExtractor _dimensionBasedHierarchyExtractor;
    
    /// <summary>
    /// To get concepts
    /// </summary>
    private readonly IConceptProxyFactory<QName> _conceptProxyFactory;

    /// <summary>
    /// Initializes an instance of <see cref="ExplicitDimensionExtractor"/>.
    /// </summary>
    /// <param name="compiler">Compiled that matches provider</param>
    /// <param name="dbConnection">DB connection to be used by this model extractor.</param>
    /// <param name="logger">To log what happens.</param>
    /// <param name="conceptProxyFactory">Concept proxy factory</param>
    /// <param name="qnameHelper">QName helper</param>
    /// <param name="domainExtractor">Domain extractor</param>
    /// <param name="dimensionBasedHierarchyExtractor">Dimension based hierarchies extractor</param>
    /// <param name="dataReaderHelper">To help extracting values out of data readers.</param>
    public ExplicitDimensionExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<ExplicitDimensionExtractor> logger, IConceptProxyFactory<QName> conceptProxyFactory, IQNameHelper qnameHelper, IModelExtractor<int, IExplicitDomain> domainExtractor, IDimensionBasedHierarchyExtractor dimensionBasedHierarchyExtractor, IDataReaderHelper dataReaderHelper) :
        base(compiler, dbConnection, logger)
    {
        // A dimension's default member comes from its domain, so the domain must be mapped before
        // the dimension is built.
        _qNameHelper = qnameHelper;
        _conceptProxyFactory = conceptProxyFactory;
        _dataReaderHelper = dataReaderHelper;
        _domainExtractor = domainExtractor;
        _dimensionBasedHierarchyExtractor = dimensionBasedHierarchyExtractor;
    }

    /// <inheritdoc/>
    public override int GetChildID(IDataReader reader) => _dataReaderHelper.GetInt32(reader, "DimensionID");

    /// <inheritdoc/>
    public override SqlKata.Query GetChildrenIDsQuery() => new SqlKata.Query().From("mDimension")
        .Where("IsTypedDimension", false)
        .Select("DimensionID");

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object>
    {
        ["DomainID"] = parentID
    };

    /// <inheritdoc/>
    public override IExplicitDimension GetMappedObject(int id, IDataReader dataReader)
    {
        // DomainID is read from this row, which needs DomainID in the select list of GetQuery.
        int domainID = _dataReaderHelper.GetInt32(dataReader, "DomainID");
        // The domain extractor runs a separate query and its result is cached there, so dimensions
        // that share a domain reuse one mapped object.
        IExplicitDomain domain = _domainExtractor.GetMappedObject(domainID);
        // The QName is built from namespace, prefix and code; the prefix is the text before the
        // first ':' of DimensionXBRLCode, for example "ab:XY" gives "ab". On SQLite that prefix
        // column is computed in GetQuery and joined against the namespace list.
        return new ExplicitDimension(domain.DefaultMember, _dimensionBasedHierarchyExtractor.GetMappedChildren(id), domain, _conceptProxyFactory.GetConcept(_qNameHelper.GetQName(dataReader, "DimensionNamespace", "DimensionPrefix", "DimensionCode"), dataReader));
    }

    /// <inheritdoc/>
    public override SqlKata.Query GetQuery() => new SqlKata.Query().From("mDimension").Join("mGetNamespacesPrefixes", "mGetNamespacesPrefixes.Prefix", "DimensionPrefix", "=")
        .ForSqlite(q => q.SelectRaw("SUBSTR([mDimension].[DimensionXBRLCode], 1, INSTR([mDimension].[DimensionXBRLCode], ':') - 1) AS [DimensionPrefix]"))
        .Select("mGetNamespacesPrefixes.Namespace AS DimensionNamespace")
        .Select("DimensionID")
        .Select("DomainID")
        .Select("DimensionCode")
        .AddConceptQuery("mDimension", "ConceptID");

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id) => new Dictionary<string, object>
    {
        ["DimensionID"] = id
    };
}
