/*
 * Writes one sheet's data into a worksheet created from a template. Export first works out how
 * many template rows and columns one open-axis record spans. It then asks the row/column
 * multiplier to repeat that block once per row context and once per column context. Next it places
 * each DDS record's fact values into cells, found through the mapping's named rows and columns and
 * offset by the record's context indexes. Row heights are adjusted to the contents at the end.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;

public class PerSheetExporter : IPerSheetExporter
{
    private readonly IDDSHelper _ddsHelper;
    private readonly IExcelHelper _excelHelper;
    private readonly IRowColumnMultiplier _rcMultiplier;
    private readonly IDTOHelper _dtoHelper;
    private readonly ILogger _logger;

    public PerSheetExporter(IDDSHelper dDSHelper, IExcelHelper excelHelper, IRowColumnMultiplier rowColumnMultiplier, IDTOHelper dTOHelper, ILogger<PerSheetExporter> logger)
    {
        _ddsHelper = dDSHelper;
        _excelHelper = excelHelper;
        _rcMultiplier = rowColumnMultiplier;
        _dtoHelper = dTOHelper;
        _logger = logger;
    }

    // this exports a single sheet context
    public void Export(IXLWorksheet sheet, ContextSet context, IDdsStructure structure, ContextCombination sheetContext, ITableExcelMapping mapping)
    {
        // A step stays zero when the table has no open axis in that direction, so the block is not
        // repeated and every record's offset in that direction is zero.
        var rowStep = 0;
        var colStep = 0;

        var rowContexts = context.OrientationContext[Orientation.Y][sheetContext];
        var columnContexts = context.OrientationContext[Orientation.X][sheetContext];

        // The step is the inclusive size of the DATA..DATAEND block, so DATA at 10 and DATAEND at
        // 12 give a row step of 3.
        if(_ddsHelper.ContainsOpenAxis(structure, Orientation.Y))
            rowStep = mapping.Rows["DATAEND"] - mapping.Rows["DATA"] + 1;

        if(_ddsHelper.ContainsOpenAxis(structure, Orientation.X))
            colStep = mapping.Columns["DATAEND"] - mapping.Columns["DATA"] + 1;

        if(rowStep != 0)
            _rcMultiplier.FillContextInDirection(sheet, mapping.Rows, Orientation.Y, rowStep, rowContexts);

        if(colStep != 0)
            _rcMultiplier.FillContextInDirection(sheet, mapping.Columns, Orientation.X, colStep, columnContexts);

        // Records are grouped by sheet context, so only the records that belong to this sheet are
        // written here.
        foreach(var dds in context.DdsWithContext[sheetContext])
            PutValuesInCells(sheet, dds, rowStep, colStep, structure, mapping);

        sheet.Rows().AdjustToContents();
    }

    /// <summary>
    /// Called once per record; every fact column of the structure yields one cell write or clear.
    /// </summary>
    private void PutValuesInCells(IXLWorksheet sheet, IDdsRowContext dds, int rowStep, int colStep, IDdsStructure structure, ITableExcelMapping mapping)
    {
        foreach(IDdsFactColumn column in structure.FactColumns)
        {
            var cellCode = _dtoHelper.ClosedOrdinatesCellCode(column.Cell);
            // SingleOrDefault gives null when the cell has no closed row or column code, which
            // keeps the DATA default below; more than one code throws.
            var rowCode = cellCode.RowCodes.SingleOrDefault();
            var columnCode = cellCode.ColumnCodes.SingleOrDefault();

            // Multi-currency cells are still written below; only a warning is logged.
            if(column.Cell.IsMultiCurrency)
            {
                // the most reliable solution would be to write data in VE LONG format, that won't be officially supported by EBA 
                if(_logger.IsEnabled(LogLevel.Warning))
                {
                    _logger.LogWarning("Cell {cellCode} in table: {tableCode} will loose set currency property as Excel export doesn't support multi-currency functionality.",
                        column.Cell.Code.BusinessCode, structure.Table.TableCode.BusinessCode);
                }
            }

            // Worked example: DATA row 10, row step 3 and RowContextIndex 2 give row 16. If the
            // cell's row code maps to 11 instead, the row is 17.
            var currentRowIndex = mapping.Rows["DATA"] + (rowStep * dds.RowContextIndex);
            var currentColumnIndex = mapping.Columns["DATA"] + (colStep * dds.ColumnContextIndex);

            if(!string.IsNullOrEmpty(rowCode))
                currentRowIndex = mapping.Rows[rowCode] + (rowStep * dds.RowContextIndex);

            if(!string.IsNullOrEmpty(columnCode))
                currentColumnIndex = mapping.Columns[columnCode] + (colStep * dds.ColumnContextIndex);

            var resourceValue = dds.Row[column];

            var cell = _excelHelper.PrepareCell(sheet, currentRowIndex, currentColumnIndex, false, false);

            // Membership values are written as the member's resolved value, not as the member
            // object.
            if(column.DataType == VELMELIN.Commons.DataType.Memebership && resourceValue is IMember)
                resourceValue = _dtoHelper.ResolveMemberValue(resourceValue as IMember);

            if(resourceValue is not null)
            {
                // DateOnly is written as a DateTime at midnight.
                if(resourceValue is DateOnly dateValue)
                    cell.SetValue(dateValue.ToDateTime(TimeOnly.MinValue));
                else
                    cell.SetValue(XLCellValue.FromObject(resourceValue));
            }
            else
            {
                // A null value clears only the cell contents, so the template formatting stays.
                cell.Clear(XLClearOptions.Contents);
            }
        }
    }
}
