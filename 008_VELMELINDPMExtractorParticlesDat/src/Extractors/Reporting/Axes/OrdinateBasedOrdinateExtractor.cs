/*
 * Serves the child ordinates of a parent ordinate. GetChildOrdinates forwards to
 * GetMappedChildren, whose ID query lists OrdinateID from mAxisOrdinate bound to the
 * ParentOrdinateID parameter. The base class's GetMappedObject calls GetChildOrdinates for every
 * ordinate it builds, so this class fills in the ordinate tree level by level. The recursion ends
 * at an ordinate that no row names as its parent.
 */
using System.Collections.Concurrent;
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;

/// <summary>
/// Represents the ordinate based extractor.
/// </summary>
public sealed class OrdinateBasedOrdinateExtractor : OrdinateExtractorBase, IOrdinateBasedOrdinateExtractor
{
    /// <inheritdoc />
    public override IEnumerable<IOrdinate> GetChildOrdinates(int parentID) => GetMappedChildren(parentID);

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildrenIDsQuery"/>
    public override Query GetChildrenIDsQuery() => new Query().From("mAxisOrdinate").Select("OrdinateID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildrenQueryParameters"/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object>
    {
        { "ParentOrdinateID", parentID },
    };

    /// <summary>
    /// Forwards every collaborator unchanged to the base, including the ordinate cache keyed by
    /// ordinate ID.
    /// </summary>
    public OrdinateBasedOrdinateExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<OrdinateBasedOrdinateExtractor> logger,
        IConceptProxyFactory<CellCode> conceptProxyFactory,
        IDataReaderHelper dataReaderHelper,
        IModelExtractor<int, IMetricCategorisation> metricCategorisationExtractor,
        IParentBasedModelExtractor<int, (int OrdinateID, int DimensionID), IExplicitCategorisation> dimensionalCategorisationExtractor,
        IAxisOrientationConverter axisOrientationConverter,
        ConcurrentDictionary<int, IOrdinate> objectCache) : base(compiler,
        dbConnection,
        logger,
        conceptProxyFactory,
        dataReaderHelper,
        metricCategorisationExtractor,
        dimensionalCategorisationExtractor,
        axisOrientationConverter,
        objectCache)
    {
    }
}
