using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Reporting;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting;

/// <summary>
///     This class extracts the details of a framework from the database.
/// </summary>
public sealed class FrameworkExtractor : ParentBasedExtractorBase<int, int, IFramework>, IAllObjectExtractor<IFramework>
{
    /// <summary>
    ///     The data reader helper
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;

    /// <summary>
    ///     The concept proxy factory for dimensions.
    /// </summary>
    private readonly IConceptProxyFactory<string> _conceptProxyFactory;

    /// <summary>
    ///     The taxonomy extractor.
    /// </summary>
    private readonly IParentBasedModelExtractor<int, int, ITaxonomy> _taxonomyExtractor;

    /// <summary>
    ///     Initializes a new instance of the <see cref="FrameworkExtractor" /> class.
    /// </summary>
    /// <param name="compiler"> The sql Kata compiler </param>
    /// <param name="dbConnection">The database connection</param>
    /// <param name="logger"> The logger </param>
    /// <param name="dataReaderHelper"> The data reader helper</param>
    /// <param name="conceptProxyFactory">The concept proxy factory.</param>
    /// <param name="taxonomyExtractor">The taxonomy extractor.</param>
    public FrameworkExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<FrameworkExtractor> logger,
        IDataReaderHelper dataReaderHelper,
        IConceptProxyFactory<string> conceptProxyFactory,
        IParentBasedModelExtractor<int, int, ITaxonomy> taxonomyExtractor)
        : base(compiler, dbConnection, logger)
    {
        _dataReaderHelper = dataReaderHelper;
        _conceptProxyFactory = conceptProxyFactory;
        _taxonomyExtractor = taxonomyExtractor;
    }

    /// <inheritdoc />
    public IEnumerable<IFramework> GetAllObjects()
    {
        // The parent ID is ignored because the children query has no filter, so every framework is
        // returned.
        return GetMappedChildren(-1).ToList();
    }

    /// <inheritdoc />
    public override int GetChildID(IDataReader reader)
    {
        return _dataReaderHelper.GetInt32(reader, "FrameworkID");
    }

    /// <inheritdoc />
    public override Query GetChildrenIDsQuery()
    {
        return new Query()
            .From("mReportingFramework")
            .Select("FrameworkID");
    }

    /// <inheritdoc />
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        // No filter parameters: the children query lists all frameworks regardless of parent.
        return new Dictionary<string, object>();
    }

    /// <inheritdoc />
    public override IFramework GetMappedObject(int id, IDataReader dataReader)
    {
        var conceptCode = _dataReaderHelper.GetString(dataReader, "FrameworkCode");

        // Taxonomies are loaded eagerly for each framework, which in turn loads their modules and
        // tables.
        return new Framework(
            _taxonomyExtractor.GetMappedChildren(id),
            _conceptProxyFactory.GetConcept(
                conceptCode,
                dataReader));
    }

    /// <inheritdoc />
    public override Query GetQuery()
    {
        // Concept columns are added by the helper so the proxy factory can read them from the same
        // row.
        return new Query()
            .From("mReportingFramework")
            .Select("FrameworkCode")
            .AddConceptQuery("mReportingFramework", "ConceptID");
    }

    /// <inheritdoc />
    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
    {
        return new Dictionary<string, object>
        {
            {"FrameworkID", id}
        };
    }
}
