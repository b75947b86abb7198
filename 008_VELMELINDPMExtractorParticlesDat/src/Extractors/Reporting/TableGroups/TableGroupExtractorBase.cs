/*
 * Provides the shared mapping for table groups, however their IDs were found; subclasses only say
 * how child IDs are located. For a group ID, GetQuery reads the group's code and concept columns
 * from mTemplateOrTable. GetMappedObject then builds a TableGroup from the group's tables, its
 * sub-groups and that concept. The tables come from the injected table extractor and the
 * sub-groups from the subclass's GetChildTableGroups, and both lists are materialised with ToList
 * before the group is built.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Tables;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups;

public abstract class TableGroupExtractorBase : ParentBasedExtractorBase<int, int, ITableGroup>
{
    private readonly IDataReaderHelper _dataReaderHelper;
    private readonly IConceptProxyFactory<string> _conceptProxyFactory;
    private readonly ITableGroupBasedTableExtractor _tableExtractor;

    protected TableGroupExtractorBase(Compiler compiler, IDbConnection dbConnection, ILogger logger, ConcurrentDictionary<int, ITableGroup> objectCache, IDataReaderHelper dataReaderHelper, IConceptProxyFactory<string> conceptProxyFactory, ITableGroupBasedTableExtractor tableExtractor)
        : base(compiler, dbConnection, logger, objectCache)
    {
        _dataReaderHelper = dataReaderHelper;
        _conceptProxyFactory = conceptProxyFactory;
        _tableExtractor = tableExtractor;
    }

    /// <summary>
    /// Each subclass decides where nested groups come from; returning the same extractor's children
    /// makes the walk recursive.
    /// </summary>
    public abstract IEnumerable<ITableGroup> GetChildTableGroups(int parentID);

    public override int GetChildID(IDataReader reader)
    {
        // Reads the TemplateOrTableID column that both subclasses' child queries select.
        return _dataReaderHelper.GetInt32(reader, "TemplateOrTableID");
    }

    /// <summary>
    /// Code and concept are read first. The reader is then closed before the table and sub-group
    /// extractors run their own queries; any read from dataReader after Close would throw.
    /// </summary>
    public override ITableGroup GetMappedObject(int id, IDataReader dataReader)
    {
        var code = _dataReaderHelper.GetString(dataReader, "TemplateOrTableCode");
        var concept = _conceptProxyFactory.GetConcept(code, dataReader);
        dataReader.Close();
        return new TableGroup(_tableExtractor.GetMappedChildren(id).ToList(), GetChildTableGroups(id).ToList(), concept);
    }

    public override Query GetQuery()
    {
        return new Query().From("mTemplateOrTable")
            .Select("TemplateOrTableCode")
            .AddConceptQuery("mTemplateOrTable", "ConceptID");
    }

    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
    {
        // The key is the TemplateOrTableID column of mTemplateOrTable, the same ID later passed as
        // the parent to both child extractors.
        return new Dictionary<string, object> { { "TemplateOrTableID", id } };
    }
}
