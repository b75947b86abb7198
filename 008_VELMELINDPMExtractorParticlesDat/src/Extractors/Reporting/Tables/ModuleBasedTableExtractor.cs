using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Tables;

/// <summary>
///     This class extracts the details of a table from the database.
/// </summary>
public sealed class ModuleBasedTableExtractor : TableExtractorBase, IModuleBasedTableExtractor
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="ModuleBasedTableExtractor" /> class. 
    /// </summary>
    /// <param name="compiler"> The sql Kata compiler </param>
    /// <param name="dbConnection">The database connection</param>
    /// <param name="logger"> The logger </param>
    /// <param name="objectCache">The object cache</param>
    /// <param name="conceptProxyFactory">The concept proxy factory</param>
    /// <param name="dataReaderHelper">The Data reader helper</param>
    /// <param name="axisExtractor">The axis extractor</param>
    /// <param name="tableCellsExtractor">The table cells extractor</param>
    public ModuleBasedTableExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<ModuleBasedTableExtractor> logger,
        ConcurrentDictionary<int, ITable> objectCache,
        IConceptProxyFactory<string> conceptProxyFactory,
        IDataReaderHelper dataReaderHelper,
        IParentBasedModelExtractor<int, int, IAxis> axisExtractor, 
        IParentBasedModelExtractor<int, int, ICell> tableCellsExtractor)
        : base(compiler, dbConnection, logger, objectCache, conceptProxyFactory, dataReaderHelper, axisExtractor, tableCellsExtractor)
    {
    }

    /// <inheritdoc />
    public override Query GetChildrenIDsQuery()
    {
        // Tables of a module are found through its business templates and the annotated taxonomy
        // tables that point at them.
        return new Query()
            .From("mModuleBusinessTemplate")
            .Join(
                "mTemplateOrTable",
                "mTemplateOrTable.TemplateOrTableID",
                "mModuleBusinessTemplate.BusinessTemplateID")
            .Join(
                "mTaxonomyTable",
                "mTaxonomyTable.AnnotatedTableID",
                "mTemplateOrTable.TemplateOrTableID")
            .Select("mTaxonomyTable.TableID");
    }

    /// <inheritdoc />
    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        // Qualified because several joined tables may carry a module ID column.
        return new Dictionary<string, object>
        {
            {"mModuleBusinessTemplate.ModuleID", parentID}
        };
    }
}
