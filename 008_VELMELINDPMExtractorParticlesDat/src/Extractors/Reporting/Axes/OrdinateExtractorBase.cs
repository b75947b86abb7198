/*
 * Holds the mapping shared by all ordinate extractors; subclasses decide how child IDs are found
 * and what GetChildOrdinates returns. For one ordinate, GetQuery is filtered on
 * mAxisOrdinate.OrdinateID and joins the axis, table axis, categorisation and metric.
 * GetMappedObject reads the needed columns from that row and builds a cell code from the ordinate
 * code and axis orientation. It fetches the metric and dimensional categorisations and the
 * concept, and disposes the reader before the subclass recursion collects the child ordinates into
 * the Ordinate.
 */
using System.Collections.Concurrent;
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;

/// <summary>
/// Represents an ordinate extractor which has base implementation for all ordinate extractors.
/// </summary>
public abstract class OrdinateExtractorBase : ParentBasedExtractorBase<int, int, IOrdinate>
{
    /// <summary>
    /// Builds an ordinate's concept from its CellCode and the current row.
    /// </summary>
    private readonly IConceptProxyFactory<CellCode> _conceptProxyFactory;
    private readonly IDataReaderHelper _dataReaderHelper;
    /// <summary>
    /// Looked up by MetricID when the ordinate has a metric.
    /// </summary>
    private readonly IModelExtractor<int, IMetricCategorisation> _metricCategorisationExtractor;
    /// <summary>
    /// Returns the explicit dimensional categorisations of an ordinate, keyed by ordinate ID.
    /// </summary>
    private readonly IParentBasedModelExtractor<int, (int OrdinateID, int DimensionID), IExplicitCategorisation>
        _dimensionalCategorisationExtractor;
    /// <summary>
    /// Converts the AxisOrientation text into an Orientation, which decides where the code goes in
    /// CellCode.
    /// </summary>
    private readonly IAxisOrientationConverter _axisOrientationConverter;
    /// <summary>
    /// This alias must match "Order as OrdinateOrder" in GetQuery, because both the mapping and the
    /// generated code read it.
    /// </summary>
    private const string ORDINATE_ORDER = "OrdinateOrder";
    /// <summary>
    /// This alias must match "Order as AxisOrder" in GetQuery; it is only read when a generated
    /// code is needed.
    /// </summary>
    private const string AXIS_ORDER = "AxisOrder";

    /// <inheritdoc />
    public abstract IEnumerable<IOrdinate> GetChildOrdinates(int parentID);

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildID"/>
    public override int GetChildID(IDataReader reader) => _dataReaderHelper.GetInt32(reader, "OrdinateID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetMappedObject"/>
    public override IOrdinate GetMappedObject(int id, IDataReader dataReader)
    {
        // The cell code is built first; the concept factory needs it further down.
        var cellCode = GetCellCode(dataReader);
        var metricID = _dataReaderHelper.GetInt32(dataReader, "MetricID");
        var isAbstractHeader = _dataReaderHelper.GetBoolean(dataReader, "IsAbstractHeader");
        // A MetricID of -1 stands for no metric, so no lookup is made and the categorisation stays
        // null. GetQuery orders rows by MetricID descending.
        var metricCategorisation = metricID == -1 ? null : _metricCategorisationExtractor.GetMappedObject(metricID);
        // Dimensional categorisations are fetched separately by ordinate ID, not taken from the
        // joined row.
        var dimensionalCategorisations = _dimensionalCategorisationExtractor.GetMappedChildren(id);
        var ordinateOrder = _dataReaderHelper.GetInt32(dataReader, ORDINATE_ORDER);
        var ordinateLevel = _dataReaderHelper.GetInt32(dataReader, "Level");
        // The concept factory also receives the reader, so it has to run before the reader is
        // disposed.
        var ordinateConcept = _conceptProxyFactory.GetConcept(cellCode, dataReader);

        // This method ends the reader's life, and callers must not use it afterwards. Every column
        // read has to stay above this line, because GetChildOrdinates runs after it.
        dataReader.Dispose();

        // GetChildOrdinates(id) is where subclasses recurse into or supply the children of this
        // ordinate.
        return new Ordinate(isAbstractHeader, GetChildOrdinates(id), dimensionalCategorisations, metricCategorisation, ordinateOrder, ordinateLevel, ordinateConcept);
    }

    /// <summary>
    /// Places the ordinate code in the row, column or sheet list that matches the axis orientation,
    /// and generates a code when none is stored.
    /// </summary>
    private CellCode GetCellCode(IDataReader dataReader)
    {   
        // The shared empty sequence fills the two orientation slots that do not get the code.
        var emptyCodes = Enumerable.Empty<string>();
        var ordinateCode = _dataReaderHelper.GetString(dataReader, "OrdinateCode");
        var axisOrientation = _axisOrientationConverter.GetOrientation(_dataReaderHelper.GetString(dataReader, "AxisOrientation"));
        
        // Null and empty codes are handled the same way.
        if (string.IsNullOrEmpty(ordinateCode))
        {
            // Builds a code from the orientation, axis order, ordinate order and level. For a Row
            // axis with AxisOrder 2, OrdinateOrder 5 and Level 1, it gives
            // "AUTOGEN|AXIS-ORIENTATION:Row,AXIS-ORDER:2,ORDER:5,LEVEL:1".
            ordinateCode = $"{"AUTOGEN"}|{"AXIS-ORIENTATION"}:{axisOrientation},{"AXIS-ORDER"}:{_dataReaderHelper.GetInt32(dataReader, AXIS_ORDER)},{"ORDER"}:{_dataReaderHelper.GetInt32(dataReader, ORDINATE_ORDER)},{"LEVEL"}:{_dataReaderHelper.GetInt32(dataReader, "Level")}";
        }

        // Exactly one of the three lists holds the code when the orientation is Row, Column or
        // Sheet; any other orientation leaves all three empty.
        return new CellCode(
            axisOrientation == Orientation.Row ? [ordinateCode] : emptyCodes,
            axisOrientation == Orientation.Column ? [ordinateCode] : emptyCodes,
            axisOrientation == Orientation.Sheet ? [ordinateCode] : emptyCodes
        );
    }

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetQuery"/>
    public override Query GetQuery() => new Query().From("mAxisOrdinate")
        .Join("mAxis", "mAxisOrdinate.AxisID", "mAxis.AxisID")
        .LeftJoin("mTableAxis", "mAxisOrdinate.AxisID", "mTableAxis.AxisID")
        .LeftJoin("mOrdinateCategorisation", "mOrdinateCategorisation.OrdinateID", "mAxisOrdinate.OrdinateID")
        .LeftJoin("mMetric", "mMetric.CorrespondingMemberID", "mOrdinateCategorisation.MemberID")
        .Select("mAxisOrdinate.OrdinateCode")
        .Select("mAxisOrdinate.IsAbstractHeader")
        .Select("mAxisOrdinate.Order as OrdinateOrder")
        .Select("mAxisOrdinate.Level")
        .Select("mAxis.AxisOrientation")
        .Select("mMetric.MetricID")
        .Select("mTableAxis.Order as AxisOrder")
        .AddConceptQuery("mAxisOrdinate", "ConceptID")
        .OrderByDesc("mMetric.MetricID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetQueryParameters"/>
    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id) => new Dictionary<string, object>
    {
        { "mAxisOrdinate.OrdinateID", id },
    };

    /// <summary>
    /// Protected, so only subclasses construct it; the ordinate cache goes to the base together
    /// with the compiler, connection and logger.
    /// </summary>
    protected OrdinateExtractorBase(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger logger, 
        IConceptProxyFactory<CellCode> conceptProxyFactory,
        IDataReaderHelper dataReaderHelper,
        IModelExtractor<int, IMetricCategorisation> metricCategorisationExtractor,
        IParentBasedModelExtractor<int, (int OrdinateID, int DimensionID), IExplicitCategorisation> dimensionalCategorisationExtractor,
        IAxisOrientationConverter axisOrientationConverter,
        ConcurrentDictionary<int, IOrdinate> objectCache) : base(compiler, dbConnection, logger, objectCache)
    {
        _conceptProxyFactory = conceptProxyFactory;
        _dataReaderHelper = dataReaderHelper;
        _metricCategorisationExtractor = metricCategorisationExtractor;
        _dimensionalCategorisationExtractor = dimensionalCategorisationExtractor;
        _axisOrientationConverter = axisOrientationConverter;
    }
}
