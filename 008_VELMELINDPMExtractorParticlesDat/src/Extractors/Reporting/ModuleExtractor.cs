using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Tables;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Reporting;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting;

/// <summary>
///     This class extracts the details of a module from the database.
/// </summary>
public sealed class ModuleExtractor : ParentBasedExtractorBase<int, int, IModule>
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
    ///     The module based table extractor.
    /// </summary>
    private readonly IModuleBasedTableExtractor _moduleBasedTableExtractor;

    /// <summary>
    ///     The module based table group extractor.
    /// </summary>
    private readonly IModuleBasedTableGroupExtractor _moduleBasedTableGroupExtractor;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ModuleExtractor" /> class.
    /// </summary>
    /// <param name="compiler"> The sql Kata compiler </param>
    /// <param name="dbConnection">The database connection</param>
    /// <param name="logger"> The logger </param>
    /// <param name="conceptProxyFactory">The concept selected value mapper.</param>
    /// <param name="moduleBasedTableExtractor">The module based table extractor.</param>
    /// <param name="moduleBasedTableGroupExtractor">The module based table group extractor.</param>
    /// <param name="dataReaderHelper">The data reader helper.</param>
    public ModuleExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<ModuleExtractor> logger,
        IConceptProxyFactory<string> conceptProxyFactory,
        IModuleBasedTableExtractor moduleBasedTableExtractor,
        IModuleBasedTableGroupExtractor moduleBasedTableGroupExtractor,
        IDataReaderHelper dataReaderHelper)
        : base(compiler, dbConnection, logger)
    {
        _dataReaderHelper = dataReaderHelper;
        _conceptProxyFactory = conceptProxyFactory;
        _moduleBasedTableExtractor = moduleBasedTableExtractor;
        _moduleBasedTableGroupExtractor = moduleBasedTableGroupExtractor;
    }

    /// <inheritdoc />
    public override int GetChildID(IDataReader reader)
    {
        return _dataReaderHelper.GetInt32(reader, "ModuleID");
    }

    /// <inheritdoc />
    public override Query GetChildrenIDsQuery()
    {
        return new Query()
            .From("mModule")
            .Select("ModuleID");
    }

    /// <inheritdoc />
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        return new Dictionary<string, object>
        {
            {"mModule.TaxonomyID", parentID}
        };
    }

    /// <inheritdoc />
    public override IModule GetMappedObject(int id, IDataReader dataReader)
    {
        // May be null; only a non-null value is stored as the CsvJson property below.
        var moduleCsv = _dataReaderHelper.GetBytes(dataReader, "ModuleCSV");
        var xbrlSchemaRef = _dataReaderHelper.GetString(dataReader, "XBRLSchemaRef");
        var jsonSchemaRef = _dataReaderHelper.GetString(dataReader, "JsonSchemaRef");

        // Without a stored JSON schema reference, one is derived from the XBRL reference, e.g.
        // "mod.xsd" becomes "mod.json"; a null XBRL reference would throw here.
        if (string.IsNullOrEmpty(jsonSchemaRef))
            jsonSchemaRef = xbrlSchemaRef.Replace(".xsd", ".json");

        // Tables and groups are materialised so the module holds finished lists rather than
        // deferred queries.
        var tables = _moduleBasedTableExtractor
            .GetMappedChildren(id)
            .ToList();

        var tableGroups = _moduleBasedTableGroupExtractor
            .GetMappedChildren(id)
            .ToList();

        var moduleCode = _dataReaderHelper.GetString(dataReader, "ModuleCode");

        var module = new Module(
            tables,
            tableGroups,
            xbrlSchemaRef,
            jsonSchemaRef,
            _conceptProxyFactory.GetConcept(moduleCode, dataReader));

        if (moduleCsv != null)
        {
            module.SetExternalProperty("CsvJson", moduleCsv);
        }

        return module;
    }

    /// <inheritdoc />
    public override Query GetQuery()
    {
        // A left join keeps modules that have no JSON schema reference row; that column is then
        // null.
        return new Query()
            .From("mModule")
            .LeftJoin(
                "mModuleJsonSchemaRef",
                "mModule.ModuleID",
                "mModuleJsonSchemaRef.ModuleId")
            .Select("XBRLSchemaRef")
            .Select("ModuleCode")
            .Select("ModuleCSV")
            .Select("JsonSchemaRef")
            .AddConceptQuery("mModule", "ConceptID");
    }

    /// <inheritdoc />
    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
    {
        // The column is qualified because the joined table also has a module ID column.
        return new Dictionary<string, object>
        {
            {"mModule.ModuleID", id}
        };
    }
}
