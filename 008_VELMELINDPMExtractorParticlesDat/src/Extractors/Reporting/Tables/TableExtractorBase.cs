/*
 * Provides the shared mapping for tables; subclasses only define how table IDs are found under a
 * parent. For a table ID, GetQuery reads the code, filing indicator code, CSV bytes and concept
 * columns from mTable. GetMappedObject builds a Table whose axes and cells come from the injected
 * axis and cell extractors, both keyed by that table ID. The CSV bytes, when present, are attached
 * as an external property named CsvJson.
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

public abstract class TableExtractorBase : ParentBasedExtractorBase<int, int, ITable>
{
    private readonly IConceptProxyFactory<string> _conceptProxyFactory;
    private readonly IDataReaderHelper _dataReaderHelper;
    private readonly IParentBasedModelExtractor<int, int, IAxis> _axisExtractor;
    private readonly IParentBasedModelExtractor<int, int, ICell> _tableCellsExtractor;

    protected TableExtractorBase(Compiler compiler, IDbConnection dbConnection, ILogger logger, ConcurrentDictionary<int, ITable> objectCache, IConceptProxyFactory<string> conceptProxyFactory, IDataReaderHelper dataReaderHelper, IParentBasedModelExtractor<int, int, IAxis> axisExtractor, IParentBasedModelExtractor<int, int, ICell> tableCellsExtractor)
        : base(compiler, dbConnection, logger, objectCache)
    {
        _conceptProxyFactory = conceptProxyFactory;
        _dataReaderHelper = dataReaderHelper;
        _axisExtractor = axisExtractor;
        _tableCellsExtractor = tableCellsExtractor;
    }

    public override int GetChildID(IDataReader reader)
    {
        return _dataReaderHelper.GetInt32(reader, "TableID");
    }

    /// <summary>
    /// TableCSV is read before any child extractor runs. The constructor arguments are then
    /// evaluated left to right, so axes are extracted before the filing indicator code is read, and
    /// cells before the table code is read.
    /// </summary>
    public override ITable GetMappedObject(int id, IDataReader dataReader)
    {
        var tableCsv = _dataReaderHelper.GetBytes(dataReader, "TableCSV");
        var table = new Table(
            _axisExtractor.GetMappedChildren(id),
            _dataReaderHelper.GetString(dataReader, "XbrlFilingIndicatorCode"),
            _tableCellsExtractor.GetMappedChildren(id),
            _conceptProxyFactory.GetConcept(_dataReaderHelper.GetString(dataReader, "TableCode"), dataReader));
        // When GetBytes returns null, the CsvJson property is left unset rather than set to null.
        if (tableCsv != null)
        {
            table.SetExternalProperty("CsvJson", tableCsv);
        }

        return table;
    }

    public override Query GetQuery()
    {
        return new Query().From("mTable")
            .Select("TableCode")
            .Select("XbrlFilingIndicatorCode")
            .Select("TableCSV")
            .AddConceptQuery("mTable", "ConceptID");
    }

    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
    {
        // The key matches the TableID column of mTable; the same ID is the parent key handed to
        // the axis and cell extractors.
        return new Dictionary<string, object> { { "TableID", id } };
    }
}
