using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;

/// <summary>
///     Helper class to resolve single DDS cell from proper worksheet cell within a table/page.
/// </summary>
public class InsertFactHelper : IInsertFactHelper
{
    private readonly IDTOHelper       _dtoHelper;
    private readonly ILogger          _logger;
    private readonly IValuesConverter _valuesConverter;

    /// <summary>
    ///     Initializes a new instance of the <see cref="InsertFactHelper" /> class.
    /// </summary>
    /// <param name="dtoHelper">Helper providing various DTO model methods implementations.</param>
    /// <param name="valuesConverter">Converter converting worksheet cell content to respective DDS value types.</param>
    /// <param name="logger">Logger proving various actions logging.</param>
    public InsertFactHelper(IDTOHelper dtoHelper, IValuesConverter valuesConverter, ILogger<InsertFactHelper> logger)
    {
        _dtoHelper       = dtoHelper;
        _logger          = logger;
        _valuesConverter = valuesConverter;
    }

    /// <summary>
    ///     Performs the test if worksheet contains any set facts (not empty cells) in specified table.
    /// </summary>
    /// <param name="structure">Table for which internal single DDS are fulfilled with data.</param>
    /// <param name="sheet">Worksheet from which table data will be fetched.</param>
    /// <param name="mapping">Table metadata mapping (ranges and axis ordinates positions).</param>
    /// <param name="rowStep">Depth of table component within machine/Cartesian distance of table top row and model/logical one.</param>
    /// <param name="colStep">Depth of table component within machine/Cartesian distance of table top column and model/logical one.</param>
    public bool ContainsFacts(IDdsStructure structure, IXLWorksheet sheet, ITableExcelMapping mapping, int rowStep, int colStep)
    {
        // Iterate over cells (single DDS columns) available within the DDS structure (for given table).
        // Address them within worksheet based on table Excel mapping, DDS cell metadata (filters, etc.) and steps.
        // Fetch cell and, if not empty, return.
        var rowCount   = mapping.Rows["DATAEND"] - mapping.Rows["DATA"] + 1;
        // The data range is inclusive, so DATA 10 and DATAEND 14 give a span of 5 rows; each table
        // repeat shifts by this span.
        var firstRow   = mapping.Rows["DATA"];
        var lastRow    = firstRow + rowCount - 1;
        var colCount   = mapping.Columns["DATAEND"] - mapping.Columns["DATA"] + 1;
        var firstCol   = mapping.Columns["DATA"];
        var lastCol    = firstCol + colCount - 1;

        // Returns on the first non-empty cell, so the answer is only whether any fact exists in
        // this table repeat, not how many.
        foreach (var fact in structure.FactColumns)
        {
            var cell = GetCell(firstRow, lastRow, rowCount, rowStep, firstCol, lastCol, colCount, colStep, mapping, fact, sheet);
            if (cell is not null && !cell.IsEmpty())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    ///     Fulfills a DDS row with data imported from worksheet's representative table.
    /// </summary>
    /// <param name="ddsRow">DDS row to be fulfilled.</param>
    /// <param name="structure">Table for which internal single DDS are fulfilled with data.</param>
    /// <param name="sheet">Worksheet from which table data will be fetched.</param>
    /// <param name="mapping">Table metadata mapping (ranges and axis ordinates positions).</param>
    /// <param name="rowStep">Depth of table component within machine/Cartesian distance of table top row and model/logical one.</param>
    /// <param name="colStep">Depth of table component within machine/Cartesian distance of table top column and model/logical one.</param>
    public void InsertFacts(IDdsRepositoryRow ddsRow, IDdsStructure structure, IXLWorksheet sheet, ITableExcelMapping mapping, int rowStep, int colStep)
    {
        // Iterate over single DDS columns available within the DDS structure (for given table).
        // Address them within worksheet based on table Excel mapping, DDS cell metadata (filters, etc.) and steps.
        // Fetch cell value and, if not empty, contribute it to DDS structure.
        var rowCount = mapping.Rows["DATAEND"] - mapping.Rows["DATA"] + 1;
        var firstRow = mapping.Rows["DATA"];
        var lastRow  = firstRow + rowCount - 1;
        var colCount = mapping.Columns["DATAEND"] - mapping.Columns["DATA"] + 1;
        var firstCol = mapping.Columns["DATA"];
        var lastCol  = firstCol + colCount - 1;

        foreach (var fact in structure.FactColumns)
        {
            // This warning is logged for every multi-currency fact, even when its cell turns out
            // empty.
            if (fact.Cell.IsMultiCurrency && _logger.IsEnabled(LogLevel.Warning))
            {
                _logger.LogWarning("Cell {cellCode} in table: {tableCode} will loose set currency property as Excel export doesn't support multi-currency functionality.",
                    fact.Cell.Code.BusinessCode, structure.Table.TableCode.BusinessCode);
            }

            var cell = GetCell(firstRow, lastRow, rowCount, rowStep, firstCol, lastCol, colCount, colStep, mapping, fact, sheet);
            if (cell is not null && !cell.IsEmpty())
            {
                // A value already set by an earlier sheet or table repeat is kept; the first
                // non-empty value seen for a fact wins.
                if (ddsRow[fact] is null)
                {
                    // Only non-empty cells reach the converter, so it never sees a blank cell.
                    ddsRow[fact] = _valuesConverter.Convert(cell, fact);
                }
                else if (_logger.IsEnabled(LogLevel.Warning))
                {
                    _logger.LogWarning("Data already present for fact reported in {cellAddress} - will not be overwritten.", cell.Address.ToStringRelative(true));
                }
            }
        }
    }

    /// <summary>
    ///     Gets worksheet cell representative (within table instance) for a given DDS fact column.
    /// </summary>
    /// <param name="firstRow">First (mapping - civil order) table row.</param>
    /// <param name="lastRow">Last (mapping - civil order) table row.</param>
    /// <param name="rowSpan">Table rows count.</param>
    /// <param name="rowStep">Depth of table component within machine/Cartesian distance of table top row and model/logical one.</param>
    /// <param name="firstCol">First (mapping - civil order) table column.</param>
    /// <param name="lastCol">Last (mapping - civil order) table column.</param>
    /// <param name="colSpan">Table columns count.</param>
    /// <param name="colStep">Depth of table component within machine/Cartesian distance of table top column and model/logical one.</param>
    /// <param name="mapping">Table metadata mapping (ranges and axis ordinates positions).</param>
    /// <param name="factColumn">DDS fact column for which representative worksheet cell will be returned.</param>
    /// <param name="sheet">Worksheet from which table data will be fetched.</param>
    /// <returns>
    ///     <para>A destination cell (within proper table instance) referring to a DDS fact column described by factColumn</para>
    ///     <para>parameter.</para>
    /// </returns>
    public IXLCell GetCell(int firstRow, int lastRow, int rowSpan, int rowStep, int firstCol, int lastCol, int colSpan, int colStep, ITableExcelMapping mapping,
        IDdsFactColumn factColumn, IXLWorksheet sheet)
    {
        // A fact is placed by its closed row and column codes; with one code per axis each must be
        // a key in the mapping.
        var closedCode = _dtoHelper.ClosedOrdinatesCellCode(factColumn.Cell);
        if ((closedCode.RowCodes.Count() == 1 && !mapping.Rows.ContainsKey(closedCode.RowCodes.Single())) || (closedCode.ColumnCodes.Count() == 1 && !mapping.Columns.ContainsKey(closedCode.ColumnCodes.Single())))
        {
            if (_logger.IsEnabled(LogLevel.Warning))
            {
                // Reached when one axis code is missing from the mapping; each axis may carry any
                // number of codes here, so all are listed.
                _logger.LogWarning("Unable to find cell with code {rowCode} {columnCode} from worksheet {worksheet} - cell will be ignored.", string.Join(", ", closedCode.RowCodes), string.Join(", ", closedCode.ColumnCodes), sheet.Name);
            }

            return null;
        }

        var row = firstRow;
        // A one-row table has no row keys per ordinate, so the fact sits on the first data row.
        if (firstRow != lastRow)
        {
            row = mapping.Rows[closedCode.RowCodes.Single()];
        }

        // Moves to the table repeat given by rowStep; with a span of 5 and rowStep 2, row 12
        // becomes 22.
        row += rowSpan * rowStep;

        var column = firstCol;
        // As for rows, a one-column table takes the first data column directly.
        if (firstCol != lastCol)
        {
            column = mapping.Columns[closedCode.ColumnCodes.Single()];
        }

        // Moves to the column-wise repeat, the same way as rows.
        column += colSpan * colStep;
        return sheet.Cell(row, column);
    }
}
