/*
 * Creates one worksheet per sheet context from a base template sheet. Each copy is named after the
 * base plus " C1", " C2" and so on, and is inserted right after it. Each copy gets its sheet-level
 * context values in column 2 of the rows the sheet mapping gives for each axis ordinate code. The
 * base sheet is deleted once all copies exist, so callers must reach the sheets through the
 * returned dictionary.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;

public class SheetMultiplier : ISheetMultiplier
{
    private readonly IExcelHelper _excelHelper;
    private readonly IDTOHelper _dtoHelper;

    public SheetMultiplier(IExcelHelper excelHelper, IDTOHelper dtoHelper)
    {
        _excelHelper = excelHelper;
        _dtoHelper = dtoHelper;
    }

    public IReadOnlyDictionary<ContextCombination, IXLWorksheet> Multiply(IXLWorksheet baseWorksheet, ContextSet context, ITableExcelMapping mappings)
    {
        var result = new Dictionary<ContextCombination, IXLWorksheet>();
        var sheetMappings = mappings.Sheets;
        var sheetOrientations = context.SheetOrientations;

        // The index starts at 1 and sets both the name suffix and the position offset; a base
        // sheet at position 3 gives "T C1" at 4 and "T C2" at 5.
        var index = 1;
        foreach(var sheetContext in sheetOrientations)
        {
            var worksheet = baseWorksheet.CopyTo($"{baseWorksheet.Name} C{index}", baseWorksheet.Position + index);

            FillSheetContextValues(worksheet, sheetMappings, sheetContext);

            worksheet.ShowGridLines = false;

            result.Add(sheetContext, worksheet);

            index += 1;
        }

        // Deleted only after the loop, because every copy is taken from it.
        baseWorksheet.Delete();

        return result;
    }

    /// <summary>
    /// Open-axis values are written as they are; semi-open values are written as their member's
    /// resolved value.
    /// </summary>
    private void FillSheetContextValues(IXLWorksheet sheet, IReadOnlyDictionary<string, int> mapping, ContextCombination sheetContext)
    {
        foreach(var (column, value) in sheetContext.Values)
        {
            string? businessCode;
            object? resourceValue;

            if(column.Axis is IOpenAxis openAxis)
            {
                businessCode = openAxis.OrdinateCode.BusinessCode;
                resourceValue = value;
            }
            else if(column.Axis is ISemiOpenAxis semiOpenAxis)
            {
                businessCode = semiOpenAxis.OrdinateCode.BusinessCode;
                resourceValue = _dtoHelper.ResolveMemberValue(value as IMember);
            }
            else
            {
                // This returns rather than continues, so the first value on an axis that is
                // neither open nor semi-open stops filling the remaining values of this sheet.
                return;
            }

            var currentRow = mapping[businessCode];

            var cell = _excelHelper.PrepareCell(sheet, currentRow, 2, false, false);

            if(resourceValue is not null)
                cell.SetValue(XLCellValue.FromObject(resourceValue));
            else
                cell.Clear(XLClearOptions.Contents);
        }
    }
}
