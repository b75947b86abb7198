/*
 * Returns a copy of a cell with its multi-currency flag set, taken from the cell's IsMulticurrency
 * value in mTableCell, or from table-level column data when that value is null. The table-level
 * data is read once from an optional T__MultiCurrencyColumn table into a lookup from table ID to
 * sets of ordinate IDs. If sqlite_schema has no such table, the lookup is null and this path flags
 * every cell false.
 */
using System.Data;
using System.Text.RegularExpressions;
using VELMELIN.DPM.Model.Reporting.Tables;
using SqlKata.Compilers;
using SqlKata.Execution;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public class MultiCurrencyProvider : IMultiCurrencyProvider
{
    private const string TABLE_TYPE = "table";

    private readonly Compiler _compiler;
    private readonly IDbConnection _dbConnection;

    /// <summary>
    /// Built lazily, so the schema and column queries run at most once per provider and only when a
    /// cell needs the table-level check.
    /// </summary>
    private readonly Lazy<ILookup<int, IEnumerable<int>>> _ordinateCache;

    public MultiCurrencyProvider(Compiler compiler, IDbConnection dbConnection)
    {
        _compiler = compiler;
        _dbConnection = dbConnection;
        _ordinateCache = new Lazy<ILookup<int, IEnumerable<int>>>(() => BuildMultiCurrencyCache(_dbConnection, _compiler)!);
    }

    public ICell GetCellWithMultiCurrency(ICell cell)
    {
        // get the cells from db with the column IsMulticurrency
        // If column is empty on db and tableID value is null than this will throw and exception.
        var cellDb = new QueryFactory(_dbConnection, _compiler)
            .Query("mTableCell")
            .Select()
            .Where("CellID", cell.GetExternalProperty("DatabaseID"))
            .Get()
            .Single() as IDictionary<string, object>;

        if (cellDb["IsMulticurrency"] is not null)
        {
            return CellWithMultiCurrency(cell, (bool)cellDb["IsMulticurrency"]);
        }

        return GetCellWithMultiCurrency(cell, Convert.ToInt32(cellDb["TableID"]));
    }

    public ICell GetCellWithMultiCurrency(ICell cell, int tableId)
    {
        if (_ordinateCache.Value is not null && _ordinateCache.Value.Contains(tableId))
        {
            var multicurrencyOrdinates = _ordinateCache.Value[tableId];

            // Counts only ordinates that are not abstract and have both dimensional and metric
            // categorisation, and of those only the ones whose DatabaseID property is an int.
            var cellOrdinates = cell.Ordinates.Where(x => !x.IsAbstract && x.DimensionalCategorizations is not null && x.MetricCategorisation is not null)
                .Select(x => x.GetExternalProperty("DatabaseID")).OfType<int>();

            // The cell is multi-currency if one column set holds all of its counted ordinates.
            // With the set 10_20_30, ordinates 10 and 20 match but 10 and 40 do not. A cell with
            // no counted ordinates matches any set.
            var hasMulticurrency = multicurrencyOrdinates.Any(ordinateCollection => cellOrdinates.All(cellOrdinate => ordinateCollection.Contains(cellOrdinate)));

            return CellWithMultiCurrency(cell, hasMulticurrency);
        }

        return CellWithMultiCurrency(cell, false);
    }

    private static ILookup<int, IEnumerable<int>>? BuildMultiCurrencyCache(
        IDbConnection dbConnection,
        Compiler compiler)
    {
        var multiCurrencyTableRows = new QueryFactory(dbConnection, compiler)
            .Query("sqlite_schema")
            .Select()
            .Where("type", TABLE_TYPE)
            .Where("name", "T__MultiCurrencyColumn")
            .Get();

        if (multiCurrencyTableRows.Any())
        {
            var multicurrencyCacheData = new QueryFactory(dbConnection, compiler)
                .Query("T__MultiCurrencyColumn")
                .Select("ColumnCode", "TableCode")
                .Get();

            var rows = multicurrencyCacheData
                .Select(x => x as IDictionary<string, object>);

            // Each row becomes one entry: table code T__12 gives table ID 12, and column code
            // 10_20 gives the IDs 10 and 20. Rows with the same table code collect several sets
            // under one key.
            return rows.ToLookup(x => TableCodeToID((string)x["TableCode"]), x => ParseColumnCodes(Convert.ToString(x["ColumnCode"])));
        }

        return null;
    }

    private static IEnumerable<int> ParseColumnCodes(string? columnCodes)
    {
        if (columnCodes == null)
        {
            return [];
        }

        return columnCodes.Split('_').Select(x => int.Parse(x));
    }

    private static int TableCodeToID(string tableCode) => Convert.ToInt32(Regex.Match(tableCode, "(?<=T__)(?<tableId>[0-9]+)").Groups["tableId"].Value);

    private static ICell CellWithMultiCurrency(ICell cell, bool isMultiCurrency) => new Model.Reporting.Tables.Cell(cell.IsShaded, cell.Ordinates, cell.Code, isMultiCurrency, cell.Metric);
}
