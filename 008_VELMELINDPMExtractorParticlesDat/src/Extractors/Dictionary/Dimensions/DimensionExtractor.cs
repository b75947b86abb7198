using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Dictionary.Dimensions;
using Microsoft.Extensions.Logging;
using SqlKata.Compilers;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Dimensions;

/// <summary>
/// Dimension extractor
/// </summary>
public sealed class DimensionExtractor : ParentBasedExtractorBase<int, int, IDimension>, IAllObjectExtractor<IDimension>
{
    /// <summary>
    /// To help extract from explicit dimensions
    /// </summary>
    private readonly IModelExtractor<int, IExplicitDimension> _explicitDimensionExtractor;
    
    /// <summary>
    /// To help extract from typed dimensions
    /// </summary>
    private readonly IModelExtractor<int, ITypedDimension> _typedDimensionExtractor;
    
    /// <summary>
    /// Data reader helper
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;

    /// <summary>
    /// Initializes an instance of <see cref="DimensionExtractor"/>.
    /// </summary>
    /// <param name="compiler">Compiled that matches provider</param>
    /// <param name="dbConnection">DB connection to be used by this model extractor.</param>
    /// <param name="logger">To log what happens.</param>
    /// <param name="explicitDimensionExtractor">To extract explicit dimension</param>
    /// <param name="typedDimensionExtractor">To extract typed dimension</param>
    /// <param name="dataReaderHelper">To help extracting values out of data readers.</param>
    public DimensionExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<DimensionExtractor> logger, IModelExtractor<int, IExplicitDimension> explicitDimensionExtractor, IModelExtractor<int, ITypedDimension> typedDimensionExtractor, IDataReaderHelper dataReaderHelper) : 
        base(compiler, dbConnection, logger)
    {
        // Explicit and typed dimensions each go to their own extractor; this class only reads the
        // flag that chooses between them.
        _explicitDimensionExtractor = explicitDimensionExtractor;
        _typedDimensionExtractor = typedDimensionExtractor;
        _dataReaderHelper = dataReaderHelper;
    }

    /// <inheritdoc/>
    public override int GetChildID(IDataReader reader) => _dataReaderHelper.GetInt32(reader, "DimensionID");

    /// <inheritdoc/>
    public override SqlKata.Query GetChildrenIDsQuery() => new SqlKata.Query().From("mDimension")
        .LeftJoin("mMember", "mMember.DomainID", "mDimension.DomainID")
        .LeftJoin("mMetric", "mMember.MemberID", "mMetric.CorrespondingMemberID")
        .WhereNull("mMetric.MetricID")
        .Select("DimensionID")
        .Distinct();

    /// <inheritdoc/>
    public override IDimension GetMappedObject(int id, IDataReader dataReader) 
    { 
        // The flag decides which extractor maps the ID; the row itself supplies nothing else,
        // since GetQuery selects only IsTypedDimension.
        if (_dataReaderHelper.GetBoolean(dataReader, "IsTypedDimension")) 
        {
            // The typed extractor runs its own query for this ID rather than reusing this reader.
            return _typedDimensionExtractor.GetMappedObject(id); 
        }
        // Every row whose flag is false is treated as explicit, with no further check.
        return _explicitDimensionExtractor.GetMappedObject(id); 
    }

    /// <inheritdoc/>
    public override SqlKata.Query GetQuery() => new SqlKata.Query().From("mDimension")
        .Select("IsTypedDimension");

    /// <inheritdoc/>
    public IEnumerable<IDimension> GetAllObjects() => GetMappedChildren(-1).ToList();

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id) => new Dictionary<string, object>
    {
        ["DimensionID"] = id
    };

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object>();
}
