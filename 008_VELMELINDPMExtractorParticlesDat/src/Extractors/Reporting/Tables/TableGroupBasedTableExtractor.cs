/*
 * Lists the tables under a template-or-table node and maps them with TableExtractorBase. Node rows
 * in mTemplateOrTable are joined to mTaxonomyTable through AnnotatedTableID. The matched TableID
 * is returned, so the ID used for mapping is an mTable ID, not the node's own ID.
 */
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

public sealed class TableGroupBasedTableExtractor : TableExtractorBase, ITableGroupBasedTableExtractor
{
    public TableGroupBasedTableExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<TableGroupBasedTableExtractor> logger, ConcurrentDictionary<int, ITable> objectCache, IConceptProxyFactory<string> conceptProxyFactory, IDataReaderHelper dataReaderHelper, IParentBasedModelExtractor<int, int, IAxis> axisExtractor, IParentBasedModelExtractor<int, int, ICell> tableCellsExtractor)
        : base(compiler, dbConnection, logger, objectCache, conceptProxyFactory, dataReaderHelper, axisExtractor, tableCellsExtractor)
    {
    }

    public override Query GetChildrenIDsQuery()
    {
        // Ordering by the node's Order column keeps the tables in their stored sequence within the
        // parent.
        return new Query().From("mTemplateOrTable")
            .Join("mTaxonomyTable", "mTaxonomyTable.AnnotatedTableID", "mTemplateOrTable.TemplateOrTableID")
            .Select("mTaxonomyTable.TableID")
            .OrderBy("mTemplateOrTable.Order");
    }

    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        // Qualified with mTemplateOrTable because the key is the parent column of the node rows,
        // not a column of mTaxonomyTable.
        return new Dictionary<string, object> { { "mTemplateOrTable.ParentTemplateOrTableID", parentID } };
    }
}
