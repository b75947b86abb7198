using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Dictionary.Dimensions;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;
using SqlKata.Compilers;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Dimensions.Categorisations;

/// <summary>
/// Explicit categorisation extrator
/// </summary>
public sealed class ExplicitCategorisationExtractor : ParentBasedExtractorBase<int, (int OrdinateID, int DimensionID), IExplicitCategorisation>
{
    /// <summary>
    /// To help extract values out of data readers
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;
    
    /// <summary>
    /// To extract explicit dimensions
    /// </summary>
    private readonly IModelExtractor<int, IExplicitDimension> _explicitDimensionExtractor;
    
    /// <summary>
    /// To extract members
    /// </summary>
    private readonly IModelExtractor<int, IMember> _memberExtractor;

    /// <summary>
    /// Initializes an instance of <see cref="ExplicitCategorisationExtractor"/>.
    /// </summary>
    /// <param name="compiler">Compiled that matches provider</param>
    /// <param name="dbConnection">DB connection to be used by this model extractor.</param>
    /// <param name="logger">To log what happens.</param>
    /// <param name="dataReaderHelper">To help extracting values out of data readers.</param>
    /// <param name="explicitDimensionExtractor">Explicit dimension extractor</param>
    /// <param name="memberExtractor">Member extractor</param>
    public ExplicitCategorisationExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<ExplicitCategorisationExtractor> logger, IDataReaderHelper dataReaderHelper, IModelExtractor<int, IExplicitDimension> explicitDimensionExtractor, IModelExtractor<int, IMember> memberExtractor) : base(compiler, dbConnection, logger)
    {
        // Only categorisations whose member is not a metric and has a concept are listed; metric
        // members go through the metric categorisation extractor.
        _dataReaderHelper = dataReaderHelper;
        // The dimension comes from the key rather than the row, so one ordinate can hold at most
        // one categorisation per dimension.
        _explicitDimensionExtractor = explicitDimensionExtractor;
        // The member is looked up by the MemberID column of the row matched by both OrdinateID and
        // DimensionID.
        _memberExtractor = memberExtractor;
    }

    /// <inheritdoc/>
    public override (int OrdinateID, int DimensionID) GetChildID(IDataReader reader) => (_dataReaderHelper.GetInt32(reader, "OrdinateID"), _dataReaderHelper.GetInt32(reader, "DimensionID"));

    /// <inheritdoc/>
    public override SqlKata.Query GetChildrenIDsQuery() => new SqlKata.Query().From("mOrdinateCategorisation")
        .LeftJoin("mMember", "mMember.MemberID", "mOrdinateCategorisation.MemberID")
        .LeftJoin("mMetric", "mMetric.CorrespondingMemberID", "mOrdinateCategorisation.MemberID")
        .WhereNull("mMetric.MetricID")
        .WhereNotNull("mMember.ConceptID")
        .Select("OrdinateID", "DimensionID");

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object>
    {
        ["OrdinateID"] = parentID
    };

    /// <inheritdoc/>
    public override IExplicitCategorisation GetMappedObject((int OrdinateID, int DimensionID) id, IDataReader dataReader) => new ExplicitCategorisation(_explicitDimensionExtractor.GetMappedObject(id.DimensionID), _memberExtractor.GetMappedObject(_dataReaderHelper.GetInt32(dataReader, "MemberID")));

    /// <inheritdoc/>
    public override SqlKata.Query GetQuery() => new SqlKata.Query().From("mOrdinateCategorisation")
        .Select("MemberID");

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetQueryParameters((int OrdinateID, int DimensionID) id) => new Dictionary<string, object>
    {
        ["OrdinateID"] = id.OrdinateID,
        ["DimensionID"] = id.DimensionID
    };
}
