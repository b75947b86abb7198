using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Reporting;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting;

/// <summary>
///     This class extracts the details of a taxonomy from the database.
/// </summary>
public sealed class TaxonomyExtractor : ParentBasedExtractorBase<int, int, ITaxonomy>
{
    /// <summary>
    ///     The data reader helper
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;

    /// <summary>
    ///     The concept proxy factory for dimensions.
    /// </summary>
    private readonly IConceptProxyFactory<TaxonomyCode> _conceptProxyFactory;

    /// <summary>
    ///     The module extractor.
    /// </summary>
    private readonly IParentBasedModelExtractor<int, int, IModule> _moduleExtractor;

    /// <summary>
    ///     Initializes a new instance of the <see cref="TaxonomyExtractor" /> class.
    /// </summary>
    /// <param name="compiler"> The sql Kata compiler </param>
    /// <param name="dbConnection">The database connection</param>
    /// <param name="logger"> The logger </param>
    /// <param name="dataReaderHelper"> The data reader helper</param>
    /// <param name="conceptProxyFactory">The concept proxy factory.</param>
    /// <param name="moduleExtractor">The module extractor.</param>
    public TaxonomyExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<TaxonomyExtractor> logger,
        IDataReaderHelper dataReaderHelper,
        IConceptProxyFactory<TaxonomyCode> conceptProxyFactory,
        IParentBasedModelExtractor<int, int, IModule> moduleExtractor)
        : base(compiler, dbConnection, logger)
    {
        _dataReaderHelper = dataReaderHelper;
        _conceptProxyFactory = conceptProxyFactory;
        _moduleExtractor = moduleExtractor;
    }

    /// <inheritdoc />
    public override int GetChildID(IDataReader reader)
    {
        return _dataReaderHelper.GetInt32(reader, "TaxonomyID");
    }

    /// <inheritdoc />
    public override Query GetChildrenIDsQuery()
    {
        return new Query()
            .From("mTaxonomy")
            .Select("TaxonomyID");
    }

    /// <inheritdoc />
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        // Taxonomies are children of a framework, filtered by its ID.
        return new Dictionary<string, object>
        {
            { "FrameworkID", parentID }
        };
    }

    /// <inheritdoc />
    public override ITaxonomy GetMappedObject(
        int id,
        IDataReader dataReader)
    {
        var taxonomyCode = new TaxonomyCode(
            _dataReaderHelper.GetString(dataReader, "TaxonomyCode"),
            _dataReaderHelper.GetString(dataReader, "Version"));

        // Modules are loaded eagerly through the module extractor for every taxonomy.
        return new Taxonomy(
            _moduleExtractor.GetMappedChildren(id),
            _dataReaderHelper.GetDateTime(dataReader, "PublicationDate"),
            _dataReaderHelper.GetString(dataReader, "TechnicalStandard"),
            _conceptProxyFactory.GetConcept(taxonomyCode, dataReader));
    }

    /// <inheritdoc />
    public override Query GetQuery()
    {
        return new Query()
            .From("mTaxonomy")
            .Select("TaxonomyCode")
            .Select("PublicationDate")
            .Select("TechnicalStandard")
            .Select("Version")
            .AddConceptQuery("mTaxonomy", "ConceptID");
    }

    /// <inheritdoc />
    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
    {
        return new Dictionary<string, object>
        {
            {"TaxonomyID", id}
        };
    }
}
