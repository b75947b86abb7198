/*
 * Builds each cell of a table: its ordinates, a combined cell code, a shaded flag and, for
 * unshaded cells, a metric. Cell IDs come from mTableCell by TableID. For each cell, GetQuery
 * reads IsShaded and TableID, the cell-based ordinate extractor supplies the ordinates and the
 * cell-based metric extractor supplies the metric. Monetary cells are then handed, with the owning
 * table ID, to the multi-currency provider, whose result is returned instead.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.Commons;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Tables;

public sealed class TableCellExtractor : ParentBasedExtractorBase<int, int, ICell>
{
    private readonly IDataReaderHelper _dataReaderHelper;
    private readonly ICellBasedOrdinateExtractor _ordinateExtractor;
    private readonly ICellBasedMetricExtractor _cellBasedMetricExtractor;
    private readonly IMultiCurrencyProvider _multiCurrencyProvider;

    public TableCellExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<TableCellExtractor> logger, IDataReaderHelper dataReaderHelper, ICellBasedOrdinateExtractor ordinateExtractor, ICellBasedMetricExtractor cellBasedMetricExtractor, IMultiCurrencyProvider multiCurrencyProvider)
        : base(compiler, dbConnection, logger, null)
    {
        _dataReaderHelper = dataReaderHelper;
        _ordinateExtractor = ordinateExtractor;
        _cellBasedMetricExtractor = cellBasedMetricExtractor;
        _multiCurrencyProvider = multiCurrencyProvider;
    }

    public override int GetChildID(IDataReader reader)
    {
        return _dataReaderHelper.GetInt32(reader, "CellID");
    }

    public override Query GetChildrenIDsQuery()
    {
        return new Query().From("mTableCell").Select("CellID");
    }

    public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
    {
        return new Dictionary<string, object> { { "TableID", parentID } };
    }

    public override ICell GetMappedObject(int id, IDataReader dataReader)
    {
        IEnumerable<IOrdinate> ordinates = _ordinateExtractor.GetMappedChildren(id);
        // Row, column and sheet codes of all the cell's ordinates are concatenated in ordinate
        // order. For example, one ordinate coded row r0010 and another coded column c0020 give a
        // CellCode with rows [r0010], columns [c0020] and no sheets.
        var cellCode = new CellCode(
            ordinates.SelectMany(x => x.Code.RowCodes),
            ordinates.SelectMany(x => x.Code.ColumnCodes),
            ordinates.SelectMany(x => x.Code.SheetCodes));
        var isShaded = _dataReaderHelper.GetBoolean(dataReader, "IsShaded");
        var tableId = _dataReaderHelper.GetInt32(dataReader, "TableID");
        // Shaded cells get a null metric, and the metric extractor is not called for them.
        IMetric? metric = isShaded ? null : _cellBasedMetricExtractor.GetMappedObject(id);
        // The cell ID is attached to the new Cell through DatabaseIdHelper before any currency
        // handling.
        var cell = DatabaseIdHelper.WithDatabaseId(new Cell(isShaded, ordinates, cellCode, false, metric), id);
        // The isShaded test must come first: a shaded cell has a null Metric, and reading its
        // DataType would throw.
        if (!isShaded && cell.Metric.DataType == DataType.Monetary)
        {
            return _multiCurrencyProvider.GetCellWithMultiCurrency(cell, tableId);
        }

        return cell;
    }

    public override Query GetQuery()
    {
        // TableID is read per cell so the multi-currency provider gets the owning table without
        // needing the parent argument.
        return new Query().From("mTableCell").Select("IsShaded", "TableID");
    }

    public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
    {
        return new Dictionary<string, object> { { "CellID", id } };
    }
}
