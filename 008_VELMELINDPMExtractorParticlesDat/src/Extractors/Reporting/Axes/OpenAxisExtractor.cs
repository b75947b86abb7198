/*
 * Maps the open axes of a table whose ordinates are categorised by a typed dimension.
 * GetChildrenIDsQuery joins table axes through axes, ordinates and ordinate categorisations to
 * dimensions, keeps open axes with typed dimensions, and is bound to the parent table through the
 * TableID parameter. For one axis, GetQuery is filtered on mAxis.AxisID and returns the ordinate
 * and dimension of the typed categorisation, along with the orientation, OptionalKey, table-axis
 * order and concept columns. GetMappedObject reads the IDs from that row and fetches the typed
 * categorisation and the axis's single root ordinate. It then wraps the reader and axis ID in an
 * AxisProxy, which becomes part of the OpenAxis.
 */
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;

/// <summary>
/// Represents an extractor for open axes.
/// </summary>
public sealed class OpenAxisExtractor : ParentBasedExtractorBase<int, int, IOpenAxis>
{
    /// <summary>
    /// Passed to AxisProxy for building the axis concept from a string key.
    /// </summary>
    private readonly IConceptProxyFactory<string> _conceptProxyFactory;
    private readonly IDataReaderHelper _dataReaderHelper;
    /// <summary>
    /// Handed to AxisProxy so it can turn the AxisOrientation column into a value.
    /// </summary>
    private readonly IAxisOrientationConverter _axisOrientationConverter;
    /// <summary>
    /// Keyed by the pair (OrdinateID, DimensionID), in that order.
    /// </summary>
    private readonly IModelExtractor<(int OrdinateID, int DimensionID), ITypedCategorisation> _typedCategorisationExtractor;
    /// <summary>
    /// Yields the ordinates of an axis; only the first level is used here.
    /// </summary>
    private readonly IAxisBasedOrdinateExtractor _axisBasedOrdinateExtractor;

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildID"/>
    public override int GetChildID(IDataReader reader) => _dataReaderHelper.GetInt32(reader, "AxisID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildrenIDsQuery"/>
    public override Query GetChildrenIDsQuery() => new Query().From("mTableAxis")
        .Join("mAxis", "mAxis.AxisID", "mTableAxis.AxisID")
        .Join("mAxisOrdinate", "mAxis.AxisID", "mAxisOrdinate.AxisID")
        .Join("mOrdinateCategorisation", "mAxisOrdinate.OrdinateID", "mOrdinateCategorisation.OrdinateID")
        .Join("mDimension", "mOrdinateCategorisation.DimensionID", "mDimension.DimensionID")
        .Where("mAxis.IsOpenAxis", true)
        .Where("mDimension.IsTypedDimension", true)
        .Select("mAxis.AxisID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildrenQueryParameters"/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object>
    {
        { "TableID", parentID },
    };

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetMappedObject"/>
    public override IOpenAxis GetMappedObject(int id, IDataReader dataReader)
    {
        // DimensionID and OrdinateID come from the categorisation row that GetQuery restricted to
        // typed dimensions.
        var dimensionID = _dataReaderHelper.GetInt32(dataReader, "DimensionID");
        var ordinateID = _dataReaderHelper.GetInt32(dataReader, "OrdinateID");
        // OptionalKey is selected from mAxis and passed straight to the OpenAxis.
        var optionalKey = _dataReaderHelper.GetBoolean(dataReader, "OptionalKey");

        // The tuple order (ordinateID, dimensionID) must match the key declared on
        // _typedCategorisationExtractor; swapping the two would look up a different pair.
        var typedCategorisation = _typedCategorisationExtractor.GetMappedObject((ordinateID, dimensionID));
        // Single() throws unless the ordinate extractor yields exactly one root ordinate for this
        // axis, so an open axis with none or several fails here.
        var ordinate = _axisBasedOrdinateExtractor.GetMappedChildren(id).Single();
        // AxisProxy receives the same reader and the axis ID, together with the helpers it needs
        // to build the axis part of the model.
        return new OpenAxis(typedCategorisation, ordinate, new AxisProxy(_dataReaderHelper, _axisOrientationConverter, dataReader, _conceptProxyFactory, id), optionalKey);
    }

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetQuery"/>
    public override Query GetQuery() => new Query().From("mOrdinateCategorisation")
        .LeftJoin("mDimension", "mOrdinateCategorisation.DimensionID", "mDimension.DimensionID")
        .LeftJoin("mAxisOrdinate", "mOrdinateCategorisation.OrdinateID", "mAxisOrdinate.OrdinateID")
        .LeftJoin("mAxis", "mAxis.AxisID", "mAxisOrdinate.AxisID")
        .Join("mTableAxis", "mTableAxis.AxisID", "mAxis.AxisID")
        .Where("mDimension.IsTypedDimension", true)
        .Select("mAxisOrdinate.AxisID")
        .Select("mOrdinateCategorisation.OrdinateID")
        .Select("mDimension.DimensionID")
        .Select("mAxis.AxisOrientation")
        .Select("mAxis.OptionalKey")
        .Select("mTableAxis.Order")
        .AddConceptQuery("mAxis", "ConceptID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetQueryParameters"/>
    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id) => new Dictionary<string, object>
    {
        { "mAxis.AxisID", id },
    };

    /// <summary>
    /// Stores the collaborators and passes the compiler, connection and logger to the base.
    /// </summary>
    public OpenAxisExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<OpenAxisExtractor> logger,
        IConceptProxyFactory<string> conceptProxyFactory,
        IDataReaderHelper dataReaderHelper,
        IAxisOrientationConverter axisOrientationConverter,
        IModelExtractor<(int OrdinateID, int DimensionID), ITypedCategorisation> typedCategorisationExtractor,
        IAxisBasedOrdinateExtractor axisBasedOrdinateExtractor) : base(compiler, dbConnection, logger)
    {
        _conceptProxyFactory = conceptProxyFactory;
        _dataReaderHelper = dataReaderHelper;
        _axisOrientationConverter = axisOrientationConverter;
        _typedCategorisationExtractor = typedCategorisationExtractor;
        _axisBasedOrdinateExtractor = axisBasedOrdinateExtractor;
    }
}
