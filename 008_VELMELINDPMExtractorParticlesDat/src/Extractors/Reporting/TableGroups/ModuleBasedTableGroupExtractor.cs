/*
 * Finds the top-level table groups of a module and builds each one with its tables and nested
 * groups. Module links in mModuleBusinessTemplate are joined to mTemplateOrTable, and only rows of
 * the group type are kept. Mapping of each group is inherited from TableGroupExtractorBase. Nested
 * groups are handed to the table-group-based extractor, which walks further levels by parent ID.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Tables;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups;

public sealed class ModuleBasedTableGroupExtractor : TableGroupExtractorBase, IModuleBasedTableGroupExtractor
{
    /// <summary>
    /// Only mTemplateOrTable rows with this TemplateOrTableType are returned as groups.
    /// </summary>
    private const string TABLE_GROUP_TYPE = "TableGroup";

    private readonly ITableGroupBasedTableGroupExtractor _tableGroupExtractor;

    public ModuleBasedTableGroupExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<ModuleBasedTableGroupExtractor> logger, ConcurrentDictionary<int, ITableGroup> objectCache, IDataReaderHelper dataReaderHelper, IConceptProxyFactory<string> conceptProxyFactory, ITableGroupBasedTableExtractor tableExtractor, ITableGroupBasedTableGroupExtractor tableGroupExtractor)
        : base(compiler, dbConnection, logger, objectCache, dataReaderHelper, conceptProxyFactory, tableExtractor)
    {
        _tableGroupExtractor = tableGroupExtractor;
    }

    public override Query GetChildrenIDsQuery()
    {
        // The Where names mTemplateOrTable before the Join call; SqlKata groups clauses by kind
        // when compiling, so the call order does not change the SQL.
        return new Query().From("mModuleBusinessTemplate")
            .Where("mTemplateOrTable.TemplateOrTableType", TABLE_GROUP_TYPE)
            .Join("mTemplateOrTable", "mTemplateOrTable.TemplateOrTableID", "mModuleBusinessTemplate.BusinessTemplateID")
            .Select("mTemplateOrTable.TemplateOrTableID");
    }

    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        // Qualified with the link table, since the module ID is held in mModuleBusinessTemplate.
        return new Dictionary<string, object> { { "mModuleBusinessTemplate.ModuleID", parentID } };
    }

    /// <summary>
    /// Only the first level is read by module ID; deeper groups are looked up by parent group ID in
    /// the other extractor.
    /// </summary>
    public override IEnumerable<ITableGroup> GetChildTableGroups(int parentID)
    {
        return _tableGroupExtractor.GetMappedChildren(parentID);
    }
}
