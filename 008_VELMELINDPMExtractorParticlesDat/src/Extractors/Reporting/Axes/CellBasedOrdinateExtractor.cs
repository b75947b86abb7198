/*
 * Loads the ordinates that position one table cell, one per mCellPosition row for that cell, and
 * maps each through the shared ordinate base. The ordinates below each one are fetched by the
 * injected ordinate-based extractor. TableCellExtractor calls this class's GetMappedChildren with
 * a cell ID and merges the resulting ordinates' codes into the cell's code.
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

public sealed class CellBasedOrdinateExtractor : OrdinateExtractorBase, ICellBasedOrdinateExtractor
{
    private readonly IOrdinateBasedOrdinateExtractor _ordinateBasedOrdinateExtractor;

    public CellBasedOrdinateExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<CellBasedOrdinateExtractor> logger, IConceptProxyFactory<CellCode> conceptProxyFactory, IDataReaderHelper dataReaderHelper, IOrdinateBasedOrdinateExtractor ordinateBasedOrdinateExtractor, IModelExtractor<int, IMetricCategorisation> metricCategorisationExtractor, IParentBasedModelExtractor<int, (int, int), IExplicitCategorisation> dimensionalCategorisationExtractor, IAxisOrientationConverter axisOrientationConverter, ConcurrentDictionary<int, IOrdinate> objectCache)
        : base(compiler, dbConnection, logger, conceptProxyFactory, dataReaderHelper, metricCategorisationExtractor, dimensionalCategorisationExtractor, axisOrientationConverter, objectCache)
    {
        _ordinateBasedOrdinateExtractor = ordinateBasedOrdinateExtractor;
    }

    /// <summary>
    /// Delegates to the ordinate-based extractor, as the axis variant does, so nested ordinates are
    /// resolved the same way whichever path reached the parent.
    /// </summary>
    public override IEnumerable<IOrdinate> GetChildOrdinates(int parentID)
    {
        return _ordinateBasedOrdinateExtractor.GetMappedChildren(parentID);
    }

    /// <summary>
    /// Unlike the axis variant there is no level filter: every ordinate recorded for the cell is
    /// returned, whatever its depth.
    /// </summary>
    public override Query GetChildrenIDsQuery()
    {
        return new Query().From("mCellPosition").Select("OrdinateID");
    }

    /// <summary>
    /// Keyed by CellID, so the parent ID passed in must be a cell ID, not an axis or table ID.
    /// </summary>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        return new Dictionary<string, object> { { "CellID", parentID } };
    }
}
