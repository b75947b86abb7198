/*
 * Finds the table groups nested directly under a given group and maps them through
 * TableGroupExtractorBase. GetChildTableGroups calls back into this same extractor, so mapping one
 * group recursively maps its whole subtree. The recursion stops at groups whose child query
 * returns no rows.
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

public sealed class TableGroupBasedTableGroupExtractor : TableGroupExtractorBase, ITableGroupBasedTableGroupExtractor
{
    /// <summary>
    /// Only rows with this TemplateOrTableType count as groups; other rows under the same parent
    /// are skipped here.
    /// </summary>
    private const string TABLE_GROUP_TYPE = "TableGroup";

    public TableGroupBasedTableGroupExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<TableGroupBasedTableGroupExtractor> logger, ConcurrentDictionary<int, ITableGroup> objectCache, IDataReaderHelper dataReaderHelper, IConceptProxyFactory<string> conceptProxyFactory, ITableGroupBasedTableExtractor tableExtractor)
        : base(compiler, dbConnection, logger, objectCache, dataReaderHelper, conceptProxyFactory, tableExtractor)
    {
    }

    public override Query GetChildrenIDsQuery()
    {
        // Sorted by the Order column so sibling groups come back in their stored sequence.
        return new Query().From("mTemplateOrTable")
            .Where("TemplateOrTableType", TABLE_GROUP_TYPE)
            .OrderBy("mTemplateOrTable.Order")
            .Select("TemplateOrTableID");
    }

    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        // Children are matched on ParentTemplateOrTableID, so a group ID yields only its direct
        // sub-groups, one level per call.
        return new Dictionary<string, object> { { "ParentTemplateOrTableID", parentID } };
    }

    public override IEnumerable<ITableGroup> GetChildTableGroups(int parentID)
    {
        return GetMappedChildren(parentID);
    }
}
