/*
 * Loads the ordinates that sit directly under an axis and hands their deeper levels to a separate
 * extractor. The inherited extraction pairs GetChildrenIDsQuery with the AxisID key from
 * GetChildrenQueryParameters to list the axis's top ordinates. GetChildOrdinates supplies each
 * ordinate's children. The ConcurrentDictionary keyed by ordinate ID is passed unchanged to the
 * base together with the metric, categorisation and orientation helpers used for mapping.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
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

public sealed class AxisBasedOrdinateExtractor : OrdinateExtractorBase, IAxisBasedOrdinateExtractor
{
    private readonly IOrdinateBasedOrdinateExtractor _ordinateBasedOrdinateExtractor;

    public AxisBasedOrdinateExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<AxisBasedOrdinateExtractor> logger, IConceptProxyFactory<CellCode> conceptProxyFactory, IDataReaderHelper dataReaderHelper, IOrdinateBasedOrdinateExtractor ordinateBasedOrdinateExtractor, IModelExtractor<int, IMetricCategorisation> metricCategorisationExtractor, IParentBasedModelExtractor<int, (int, int), IExplicitCategorisation> dimensionalCategorisationExtractor, IAxisOrientationConverter axisOrientationConverter, ConcurrentDictionary<int, IOrdinate> objectCache)
        : base(compiler, dbConnection, logger, conceptProxyFactory, dataReaderHelper, metricCategorisationExtractor, dimensionalCategorisationExtractor, axisOrientationConverter, objectCache)
    {
        _ordinateBasedOrdinateExtractor = ordinateBasedOrdinateExtractor;
    }

    /// <summary>
    /// Children of an ordinate come from the ordinate-based extractor, so this class only reads the
    /// first level and every deeper level is resolved there.
    /// </summary>
    public override IEnumerable<IOrdinate> GetChildOrdinates(int parentID)
    {
        return _ordinateBasedOrdinateExtractor.GetMappedChildren(parentID);
    }

    /// <summary>
    /// Only level-1 rows count as direct children of the axis; without the Level filter, nested
    /// ordinates of the axis would be listed as its direct children.
    /// </summary>
    public override Query GetChildrenIDsQuery()
    {
        return new Query().From("mAxisOrdinate")
            .Select("OrdinateID")
            .Where("mAxisOrdinate.Level", 1);
    }

    /// <summary>
    /// The axis ID is matched against the AxisID column of mAxisOrdinate; the query above holds no
    /// parent filter of its own.
    /// </summary>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        return new Dictionary<string, object> { { "AxisID", parentID } };
    }
}
