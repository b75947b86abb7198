/*
 * Builds the closed axes of a table and skips any axis flagged as open. For a table ID, the axis
 * IDs are listed through mTableAxis with the TableID key. For each axis ID, GetQuery reads its
 * orientation, order and concept columns, and GetMappedObject turns that row into a ClosedAxis.
 * The ordinates come from the axis-based ordinate extractor, and the row data is wrapped in an
 * AxisProxy. Null is passed to the base where other extractors pass an object cache.
 */
using System.Collections.Generic;
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;

public sealed class ClosedAxisExtractor : ParentBasedExtractorBase<int, int, IClosedAxis>
{
    private readonly IConceptProxyFactory<string> _conceptProxyFactory;
    private readonly IAxisBasedOrdinateExtractor _axisBasedOrdinateExtractor;
    private readonly IDataReaderHelper _dataReaderHelper;
    private readonly IAxisOrientationConverter _axisOrientationConverter;

    public ClosedAxisExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<ClosedAxisExtractor> logger, IConceptProxyFactory<string> conceptProxyFactory, IAxisBasedOrdinateExtractor axisBasedOrdinateExtractor, IDataReaderHelper dataReaderHelper, IAxisOrientationConverter axisOrientationConverter)
        : base(compiler, dbConnection, logger, null)
    {
        _conceptProxyFactory = conceptProxyFactory;
        _axisBasedOrdinateExtractor = axisBasedOrdinateExtractor;
        _dataReaderHelper = dataReaderHelper;
        _axisOrientationConverter = axisOrientationConverter;
    }

    /// <summary>
    /// Reads the AxisID column that GetChildrenIDsQuery selects; the two names must stay in step.
    /// </summary>
    public override int GetChildID(IDataReader reader)
    {
        return _dataReaderHelper.GetInt32(reader, "AxisID");
    }

    public override Query GetChildrenIDsQuery()
    {
        // The join is needed because the table link lives in mTableAxis and the open flag lives in
        // mAxis; IsOpenAxis false keeps open axes out.
        return new Query().From("mTableAxis")
            .Join("mAxis", "mAxis.AxisID", "mTableAxis.AxisID")
            .Where("mAxis.IsOpenAxis", false)
            .Select("mAxis.AxisID");
    }

    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        return new Dictionary<string, object> { { "TableID", parentID } };
    }

    /// <summary>
    /// Ordinates are fetched by axis ID before the proxy is built. The proxy receives the reader
    /// itself along with the ID, not values already read from it.
    /// </summary>
    public override IClosedAxis GetMappedObject(int id, IDataReader dataReader)
    {
        return new ClosedAxis(
            _axisBasedOrdinateExtractor.GetMappedChildren(id),
            new AxisProxy(_dataReaderHelper, _axisOrientationConverter, dataReader, _conceptProxyFactory, id));
    }

    public override Query GetQuery()
    {
        // Orientation and the Order column of the mTableAxis link row are selected alongside the
        // concept columns added by AddConceptQuery.
        return new Query().From("mAxis")
            .Join("mTableAxis", "mTableAxis.AxisID", "mAxis.AxisID")
            .Select("AxisOrientation")
            .Select("mTableAxis.Order")
            .AddConceptQuery("mAxis", "ConceptID");
    }

    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
    {
        // The key is table-qualified because both joined tables have an AxisID column, and an
        // unqualified name would be ambiguous in the generated SQL.
        return new Dictionary<string, object> { { "mAxis.AxisID", id } };
    }
}
