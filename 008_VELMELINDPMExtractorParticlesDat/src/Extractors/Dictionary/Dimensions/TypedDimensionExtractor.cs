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
/// Typed dimension extractor
/// </summary>
public sealed class TypedDimensionExtractor : ParentBasedExtractorBase<int, int, ITypedDimension>
{
    /// <summary>
    /// QName helper
    /// </summary>
    private readonly IQNameHelper _qNameHelper;
    
    /// <summary>
    /// To help extract values out of data readers
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;

    /// <summary>
    /// To extract domain
    /// </summary>
    private readonly IModelExtractor<int, ITypedDomain> _domainExtractor;
    
    /// <summary>
    /// To extract proxies to concepts
    /// </summary>
    private readonly IConceptProxyFactory<QName> _conceptProxyFactory;

    /// <summary>
    /// Initializes an instance of <see cref="TypedDimensionExtractor"/>.
    /// </summary>
    /// <param name="compiler">Compiled that matches provider</param>
    /// <param name="dbConnection">DB connection to be used by this model extractor.</param>
    /// <param name="logger">To log what happens.</param>
    /// <param name="conceptProxyFactory">Concept proxy factory</param>
    /// <param name="qnameHelper">QName helper</param>
    /// <param name="domainExtractor">Domain extractor</param>
    /// <param name="dataReaderHelper">To help extracting values out of data readers.</param>
    public TypedDimensionExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<TypedDimensionExtractor> logger, IConceptProxyFactory<QName> conceptProxyFactory, IQNameHelper qnameHelper, IModelExtractor<int, ITypedDomain> domainExtractor, IDataReaderHelper dataReaderHelper) :
        base(compiler, dbConnection, logger)
    {
        // Typed dimensions carry no hierarchies or default member, only a typed domain and a
        // concept.
        _qNameHelper = qnameHelper;
        _conceptProxyFactory = conceptProxyFactory;
        _dataReaderHelper = dataReaderHelper;
        _domainExtractor = domainExtractor;
    }

    /// <inheritdoc/>
    public override int GetChildID(IDataReader reader) => _dataReaderHelper.GetInt32(reader, "DimensionID");

    /// <inheritdoc/>
    public override SqlKata.Query GetChildrenIDsQuery() => new SqlKata.Query().From("mDimension")
        .Where("IsTypedDimension", true)
        .Select("DimensionID");

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object>
    {
        ["DomainID"] = parentID
    };

    /// <inheritdoc/>
    public override ITypedDimension GetMappedObject(int id, IDataReader dataReader)
    {
        // DomainID must be present in the select list of GetQuery; a missing column makes this
        // read throw.
        int domainID = _dataReaderHelper.GetInt32(dataReader, "DomainID");
        // The concept QName is built from the same namespace, prefix and code columns that the
        // explicit dimension extractor uses.
        return new TypedDimension(_domainExtractor.GetMappedObject(domainID), _conceptProxyFactory.GetConcept(_qNameHelper.GetQName(dataReader, "DimensionNamespace", "DimensionPrefix", "DimensionCode"), dataReader));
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
