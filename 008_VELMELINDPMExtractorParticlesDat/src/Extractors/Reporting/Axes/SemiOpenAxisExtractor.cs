/*
 * Maps the semi-open axes of a table: open axes whose ordinates are categorised by a non-typed
 * dimension. Child IDs come from the same joins as for open axes, with IsTypedDimension set to
 * false and TableID bound to the parent table. For one axis, GetQuery reads from mAxis filtered on
 * AxisID and left-joins mOpenAxisValueRestriction to get the HierarchyID, along with the
 * orientation, OptionalKey, table-axis order and concept columns. GetMappedObject uses that
 * hierarchy and the axis ID to fetch the semi-open categorisation, takes the single root ordinate,
 * and wraps the reader in an AxisProxy.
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
/// Represents an extractor for semi-open axes.
/// </summary>
public sealed class SemiOpenAxisExtractor : ParentBasedExtractorBase<int, int, ISemiOpenAxis>
{
    /// <summary>
    /// Passed to AxisProxy for building the axis concept from a string key.
    /// </summary>
    private readonly IConceptProxyFactory<string> _conceptProxyFactory;
    private readonly IDataReaderHelper _dataReaderHelper;
    /// <summary>
    /// Handed to AxisProxy to interpret the AxisOrientation column.
    /// </summary>
    private readonly IAxisOrientationConverter _axisOrientationConverter;
    /// <summary>
    /// Keyed by (AxisID, HierarchyID), unlike the open-axis categorisation, which uses ordinate and
    /// dimension.
    /// </summary>
    private readonly IModelExtractor<(int AxisID, int HierarchyID), ISemiOpenCategorisation> _semiOpenCategorisationExtractor;
    /// <summary>
    /// Yields the ordinates of an axis; GetMappedObject takes exactly one of them.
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
        .Where("mDimension.IsTypedDimension", false)
        .Select("mAxis.AxisID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildrenQueryParameters"/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object>
    {
        { "TableID", parentID },
    };

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetMappedObject"/>
    public override ISemiOpenAxis GetMappedObject(int id, IDataReader dataReader)
    {
        // HierarchyID comes from the left-joined value restriction of this axis.
        var hierarchyID = _dataReaderHelper.GetInt32(dataReader, "HierarchyID");
        // OptionalKey comes from mAxis and is passed straight to the SemiOpenAxis.
        var optionalKey = _dataReaderHelper.GetBoolean(dataReader, "OptionalKey");
        // The categorisation is looked up by axis ID and restriction hierarchy ID.
        var semiOpenCategorisation = _semiOpenCategorisationExtractor.GetMappedObject((id, hierarchyID));
        // Single() throws unless the axis resolves to exactly one root ordinate.
        var ordinate = _axisBasedOrdinateExtractor.GetMappedChildren(id).Single();
        // AxisProxy receives the same reader, the helpers and the axis ID, in the same way as for
        // open axes.
        return new SemiOpenAxis(semiOpenCategorisation, ordinate, new AxisProxy(_dataReaderHelper, _axisOrientationConverter, dataReader, _conceptProxyFactory, id), optionalKey);
    }

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetQuery"/>
    public override Query GetQuery() => new Query().From("mAxis")
        .Join("mTableAxis", "mTableAxis.AxisID", "mAxis.AxisID")
        .LeftJoin("mOpenAxisValueRestriction", "mAxis.AxisID", "mOpenAxisValueRestriction.AxisID")
        .Select("mOpenAxisValueRestriction.HierarchyID")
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
    public SemiOpenAxisExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<SemiOpenAxisExtractor> logger,
        IConceptProxyFactory<string> conceptProxyFactory,
        IDataReaderHelper dataReaderHelper,
        IAxisOrientationConverter axisOrientationConverter,
        IModelExtractor<(int AxisID, int HierarchyID), ISemiOpenCategorisation> semiOpenCategorisationExtractor,
        IAxisBasedOrdinateExtractor axisBasedOrdinateExtractor) : base(compiler, dbConnection, logger)
    {
        _conceptProxyFactory = conceptProxyFactory;
        _dataReaderHelper = dataReaderHelper;
        _axisOrientationConverter = axisOrientationConverter;
        _semiOpenCategorisationExtractor = semiOpenCategorisationExtractor;
        _axisBasedOrdinateExtractor = axisBasedOrdinateExtractor;
    }
}
