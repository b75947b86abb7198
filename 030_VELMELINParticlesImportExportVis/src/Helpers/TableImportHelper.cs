using System.Collections.Concurrent;
using System.Text;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;

/// <inheritdoc cref="ITableImportHelper" />
public class TableImportHelper : ITableImportHelper
{
    private readonly IDTOHelper           _dtoHelper;
    private readonly IVisualExcelHelper   _visualExcelHelper;
    private readonly IInsertFactHelper    _insertFactHelper;
    private readonly ILogger              _logger;
    private readonly IHashHelper          _hashHelper;

    /// <summary>
    ///     Initializes a new instance of the <see cref="TableImportHelper" /> class.
    /// </summary>
    /// <param name="dtoHelper">Helper providing various DTO model methods' implementations.</param>
    /// <param name="visualExcelHelper">Helper providing various table import specific methods' implementations.</param>
    /// <param name="insertFactHelper">
    ///     Helper providing an implementation of ddS fact cell single DDS cell resolving from visual Excel
    ///     worksheet cell.
    /// </param>
    /// <param name="hashHelper">Helper providing MD5 generation for input string.</param>
    /// <param name="logger">Logger proving various actions logging.</param>
    public TableImportHelper(IDTOHelper dtoHelper, IVisualExcelHelper visualExcelHelper, IInsertFactHelper insertFactHelper, IHashHelper hashHelper, ILogger<TableImportHelper> logger)
    {
        _dtoHelper           = dtoHelper;
        _visualExcelHelper   = visualExcelHelper;
        _insertFactHelper    = insertFactHelper;
        _hashHelper          = hashHelper;
        _logger              = logger;
    }

    /// <inheritdoc cref="ConcatContextDictionaries" />
    public Dictionary<T, object> ConcatContextDictionaries<T>(IEnumerable<IReadOnlyDictionary<T, object>> contexts)
    {
        Dictionary<T, object> result = new();

        foreach (var context in contexts)
        {
            if (context is not null)
            {
                foreach (var ctx in context)
                {
                    // Add throws on a duplicate key, so the row, column and sheet contexts must
                    // never share a code and orientation pair.
                    result.Add(ctx.Key, ctx.Value);
                }
            }
        }

        return result;
    }

    /// <inheritdoc cref="ResolveDDSRow" />
    public IDdsRepositoryRow ResolveDDSRow(IReadOnlyDictionary<(string, Orientation), object> contextDict, IDdsStructure structure, IDdsRepository repository, Dictionary<string, IDdsRepositoryRow> contextRowHashMap)
    {
        // If table has no context columns, there is a single row only - use it.
        // If it does, linear search is performed - return matching row or create new one.
        IDdsRepositoryRow ddsRow;
        // A table without context columns keeps at most one row; Single throws if the repository
        // holds more.
        if (!structure.ContextColumns.Any() && repository.Rows.Any())
        {
            ddsRow = repository.Rows.Single();
        }
        else
        {
            // Sorted by orientation then code, so the key does not depend on dictionary order and
            // matches the order used when building the map.
            var contextClosure = contextDict
                .OrderBy(pair => pair.Key.Item2)
                .ThenBy(x => x.Key.Item1);

            var sb = new StringBuilder();
            foreach (var pair in contextClosure)
            {
                // The key is built from value hash codes, so context values must have hash codes
                // that stay stable and match those of existing row values.
                sb.Append(pair.Value.GetHashCode().ToString()).Append('|');
            }

            var key = _hashHelper.CreateMD5(sb.ToString());

            if (contextRowHashMap.ContainsKey(key))
            {
                ddsRow = contextRowHashMap[key];
            }
            else
            {
                // If not found - create new one.
                var newDdsRow = PrepareNewRow(repository, structure, contextDict);
                // Newly created rows are added to the map, so a later repeat with the same context
                // reuses this row.
                contextRowHashMap.Add(key, newDdsRow);
                ddsRow = newDdsRow;
            }
        }

        return ddsRow;
    }

    private IDdsRepositoryRow PrepareNewRow(IDdsRepository repository, IDdsStructure structure, IReadOnlyDictionary<(string, Orientation), object> contextDict)
    {
        var ddsRow = repository.CreateNewRow();
        foreach (var pair in contextDict)
        {
            var code        = pair.Key.Item1;
            var orientation = pair.Key.Item2;
            // The null marker becomes a real null in the row, the reverse of the substitution made
            // when building the map.
            var element     = pair.Value is NullContextValue ? null : pair.Value;

            // Bind to table DDS context column (to resolve axis and ordinate).
            var contextColumn = structure.ContextColumns
                .Single(c =>
                {
                    var ordCode = _dtoHelper.GetOpenAxisOrdinateDtoCode(c.Axis);
                    return ordCode.BusinessCode == code && ordCode.AxisCode.Orientation == orientation;
                });

            ddsRow[contextColumn] = element;
        }

        return ddsRow;
    }

    /// <inheritdoc cref="CreateContextRowsMap" />
    public Dictionary<string, IDdsRepositoryRow> CreateContextRowsMap(IEnumerable<IDdsContextColumn> contextColumns, IDdsRepository repo)
    {
        Dictionary<string, IDdsRepositoryRow> contextRowsMap = new();

        var contextClosure = contextColumns
            .OrderBy(c => _dtoHelper.GetOpenAxisOrdinateDtoCode(c.Axis).AxisCode.Orientation)
            .ThenBy(c => _dtoHelper.GetOpenAxisOrdinateDtoCode(c.Axis).BusinessCode);

        foreach (var row in repo.Rows)
        {
            var sb = new StringBuilder();
            foreach(var c in contextClosure)
            {
                // Null row values are replaced by the marker so they hash the same way as empty
                // contexts read from the sheet.
                var element = row[c] ?? new NullContextValue();
                sb.Append(element.GetHashCode().ToString()).Append('|');
            }

            var key = _hashHelper.CreateMD5(sb.ToString());

            // Add throws if two existing rows have the same context key.
            contextRowsMap.Add(key, row);
        }

        return contextRowsMap;
    }

    /// <inheritdoc cref="HandleTable" />
    public void HandleTable(IDdsStructure structure, IDdsRepository repository, IXLWorksheet sheet, ITableExcelMapping mapping,
        IReadOnlyDictionary<(string, Orientation), object> sheetContext = null)
    {
        // If table context contains empty context value - skip it.
        var containsEmptyContextCoordinates = sheetContext is not null && sheetContext.Any(sc => sc.Value is NullContextValue);

        if (!containsEmptyContextCoordinates)
        {
            var contextRowsMap = new Dictionary<string, IDdsRepositoryRow>();
            // Without context columns or existing rows there is nothing to look up, so the map
            // starts empty.
            if (structure.ContextColumns.Any() && repository.Rows.Any())
            {
                contextRowsMap = CreateContextRowsMap(structure.ContextColumns, repository);
            }
            var rowContexts = _visualExcelHelper.ExtractRowColumnContextValues(structure, sheet, mapping.Rows, Orientation.Y);
            var columnContexts = _visualExcelHelper.ExtractRowColumnContextValues(structure, sheet, mapping.Columns, Orientation.X);

            // Each pair of row and column context entries is one table repeat; the indices become
            // the steps used to offset cells.
            for (var rowStep = 0; rowStep < rowContexts.Count(); rowStep++)
            {
                for (var colStep = 0; colStep < columnContexts.Count(); colStep++)
                {
                    var rowContext = rowContexts.ElementAt(rowStep);
                    var columnContext = columnContexts.ElementAt(colStep);
                    var combinedContext = ConcatContextDictionaries<(string,Orientation)>(new List<IReadOnlyDictionary<(string,Orientation), object>> { rowContext, columnContext, sheetContext });

                    // Clearing rows with EmptyRowColumnSemiOpenContextException make them be entirely ignored. 
                    var emptyContextEntries = combinedContext.Where(c => c.Value is EmptyRowColumnSemiOpenContextException).ToList();
                    // The warning is logged only when the repeat actually holds facts, so fully
                    // blank repeats stay quiet.
                    if (_insertFactHelper.ContainsFacts(structure, sheet, mapping, rowStep, colStep) && emptyContextEntries.Any() && _logger.IsEnabled(LogLevel.Warning))
                    {
                        foreach (var emptyContext in emptyContextEntries)
                        {
                            _logger.LogWarning("Semi-open context value ({emptyContextKey}) is null in sheet {sheetName}, related facts will not be imported", emptyContext.Key, sheet.Name);
                        }
                    }

                    // Repeats are skipped when any context value is the empty marker, or when they
                    // hold no facts and have no context values; in all other cases a row is
                    // resolved, and it may be created.
                    if (emptyContextEntries.Any() || (!_insertFactHelper.ContainsFacts(structure, sheet, mapping, rowStep, colStep) && combinedContext.All(context => context.Value is EmptyRowColumnSemiOpenContextException)))
                    {
                        continue;
                    }

                    var ddsRow = ResolveDDSRow(combinedContext, structure, repository, contextRowsMap);

                    // Facts go into a row matched by the combined context, so repeats with equal
                    // contexts fill the same row.
                    _insertFactHelper.InsertFacts(ddsRow, structure, sheet, mapping, rowStep, colStep);
                }
            }
        }
        else
        {
            if (_logger.IsEnabled(LogLevel.Warning))
            {
                _logger.LogWarning("Z axis context for sheet {sheetName} has empty context element - sheet data will not be imported", sheet.Name);
            }
        }
    }
}
