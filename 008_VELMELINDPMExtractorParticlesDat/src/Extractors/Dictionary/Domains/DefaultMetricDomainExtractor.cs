/*
 * Finds the metric domain by joining each metric to its corresponding member and that member's
 * domain, and selecting the distinct DomainID values. The row it reads is mapped by reading
 * DomainID and passing it to the injected metric-domain extractor, which builds the actual domain
 * object. GetDefaultMetricDomain passes -1 as the id, and GetQueryParameters returns an empty
 * dictionary, so that id adds no filter to the query.
 */
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Dictionary.Domains;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains;

/// <summary>
/// Represents an extractor for metric domain.
/// </summary>
public sealed class DefaultMetricDomainExtractor : ExtractorBase<int, IMetricDomain>, IDefaultMetricDomainExtractor
{
    /// <summary>
    /// Builds the full IMetricDomain from a domain ID; this class only works out which ID to ask it
    /// for.
    /// </summary>
    private readonly IModelExtractor<int, IMetricDomain> _metricDomainExtractor;
    /// <summary>
    /// Reads typed column values, here DomainID, from the current data reader row.
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;

    /// <inheritdoc cref="IDefaultMetricDomainExtractor.GetDefaultMetricDomain"/>
    public IMetricDomain GetDefaultMetricDomain() => GetMappedObject(-1);

    /// <inheritdoc cref="ExtractorBase{TID,TModel}.GetMappedObject"/>
    public override IMetricDomain GetMappedObject(int id, IDataReader dataReader) =>
        _metricDomainExtractor.GetMappedObject(_dataReaderHelper.GetInt32(dataReader, "DomainID"));

    /// <inheritdoc cref="ExtractorBase{TID,TModel}.GetQuery"/>
    public override Query GetQuery() => new Query().From("mMetric")
        .Join("mMember", "mMember.MemberID", "mMetric.CorrespondingMemberID")
        .Join("mDomain", "mDomain.DomainID", "mMember.DomainID")
        .Select("mDomain.DomainID")
        .Distinct();

    /// <inheritdoc cref="ExtractorBase{TID,TModel}.GetQueryParameters"/>
    public override IReadOnlyDictionary<string, object?> GetQueryParameters(int id) => new Dictionary<string, object?>();

    /// <summary>
    /// Passes the compiler, connection and logger to the base and keeps the two collaborators; no
    /// query runs here.
    /// </summary>
    public DefaultMetricDomainExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<DefaultMetricDomainExtractor> logger,
        IModelExtractor<int, IMetricDomain> metricDomainExtractor,
        IDataReaderHelper dataReaderHelper)
        : base(compiler, dbConnection, logger)
    {
        _metricDomainExtractor = metricDomainExtractor;
        _dataReaderHelper = dataReaderHelper;
    }
}
