/*
 * Worksheet operations behind the row/column multiplier. PrintCellValues places a copy of the
 * template range for each context after the first, then writes that context's values through
 * FillContext. FillContext finds each context value's line by its open-axis ordinate code in the
 * mapping and crosses it with the given position. SetCellValidations reapplies saved validations
 * down each column and draws thin borders over the expanded block.
 */
using VELMELIN.DPM.DTO.Model.Dictionary;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public class RowColumnMultiplierHelper : IRowColumnMultiplierHelper
{
    private readonly IDTOHelper _dTOHelper;
    private readonly IExcelHelper _excelHelper;

    public RowColumnMultiplierHelper(IDTOHelper dTOHelper, IExcelHelper excelHelper)
    {
        _dTOHelper = dTOHelper;
        _excelHelper = excelHelper;
    }

    /// <summary>
    /// copyFrom is the start along the orientation (the DATA index); copyFromRow is the fixed row
    /// where X copies are anchored.
    /// </summary>
    public void PrintCellValues(IXLWorksheet worksheet, IXLRange range, IReadOnlyDictionary<string, int> mapping,
        IEnumerable<ContextCombination> contexts, Orientation orientation, int copyFrom, int copyFromRow, int step)
    {
        // Starts at 1 because context 0 already sits in the template block, so one context copies
        // nothing. With start 10 and step 3, context 1 goes to 13 and context 2 to 16.
        for(var c = 1; c < contexts.Count(); c++)
        {
            var currentContext = contexts.ElementAt(c);

            var startIndex = copyFrom + (c * step);
            var targetCell = orientation == Orientation.Y ?
                worksheet.Cell(startIndex, 1) :
                worksheet.Cell(copyFromRow, startIndex);

            // Single-row Y blocks use CopyValues, which copies value and style cell by cell; other
            // blocks use range.CopyTo.
            if(orientation == Orientation.Y && step == 1)
                CopyValues(range, targetCell, worksheet);
            else
                range.CopyTo(targetCell);

            FillContext(worksheet, mapping, orientation, currentContext, startIndex);
        }
    }

    public void SetCellValidations(IXLWorksheet worksheet, IXLRange range,
        IReadOnlyDictionary<int, IXLDataValidation> dataValidations, int lastColumn)
    {
        // Validations run from the block's first row to the last used row, covering at least one
        // row.
        var firstRow = range.Rows().First().RowNumber();
        var lastRow = worksheet.RowsUsed().Last().RowNumber();

        if(lastRow < firstRow)
            lastRow = firstRow;

        foreach(var (column, referenceValidation) in dataValidations)
        {
            var validationRange = worksheet.Range(firstRow, column, lastRow, column);
            var currentValidation = validationRange.CreateDataValidation();
            currentValidation.AllowedValues = referenceValidation.AllowedValues;
            currentValidation.Value = referenceValidation.Value;
        }

        var firstColumn = range.FirstColumn().ColumnNumber();
        var borderRange = worksheet.Range(firstRow, firstColumn, lastRow, lastColumn);
        // The border style is set on each cell, so every cell gets its own thin outline.
        borderRange.Cells().Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
    }

    /// <summary>
    /// Copies the single source row into the target's row, column for column; Single throws for a
    /// multi-row range, which the step == 1 guard excludes.
    /// </summary>
    private void CopyValues(IXLRange sourceRange, IXLCell targetCell, IXLWorksheet worksheet)
    {
        var sourceRow = sourceRange.Rows().Single().RowNumber();
        var targetRow = targetCell.WorksheetRow().RowNumber();

        foreach(var column in sourceRange.Columns())
        {

            var columnIndex = column.ColumnNumber();
            var sourceCell = worksheet.Cell(sourceRow, columnIndex);
            var currentCell = worksheet.Cell(targetRow, columnIndex);

            currentCell.SetValue(sourceCell.Value);
            // The style is assigned separately because SetValue writes only the value.
            currentCell.Style = sourceCell.Style;
        }
    }

    public void FillContext(IXLWorksheet worksheet, IReadOnlyDictionary<string, int> mapping,
        Orientation orientation, ContextCombination context, int position)
    {
        foreach(var (column, value) in context.Values)
        {
            var businessCode = _dTOHelper.GetOpenAxisOrdinateDtoCode(column.Axis).BusinessCode;
            // For Y, the position is the row and the mapped code gives the column; for X, it is
            // the reverse.
            var targetRow = orientation == Orientation.Y ? position : mapping[businessCode];
            var targetColumn = orientation == Orientation.Y ? mapping[businessCode] : position;

            var cell = _excelHelper.PrepareCell(worksheet, targetRow, targetColumn, false, false);

            // if semi open axis resolve membership
            var resourceValue = column.Axis is ISemiOpenAxis ? _dTOHelper.ResolveMemberValue(value as IMember) : value;
            if(resourceValue is not null)
            {
                // DateOnly is written as a DateTime at midnight, as in PerSheetExporter.
                if(resourceValue is DateOnly dateValue)
                    cell.SetValue(dateValue.ToDateTime(TimeOnly.MinValue));
                else
                    cell.SetValue(XLCellValue.FromObject(resourceValue));
            }
            else
            {
                cell.Clear(XLClearOptions.Contents);
            }
        }
    }
}
