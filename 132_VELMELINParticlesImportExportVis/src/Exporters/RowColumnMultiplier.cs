/*
 * Repeats a template block of rows (Y) or columns (X) once per context combination. The first
 * context is written into the original block. The helper then copies the block to each later
 * position and fills in that context's values. For single-row Y blocks, the cells' data
 * validations are captured before copying and reapplied over the grown area afterwards.
 */
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;

public class RowColumnMultiplier : IRowColumnMultiplier
{
    private readonly IRowColumnMultiplierHelper _rcMultiplierHelper;
    private readonly IDTOHelper _dTOHelper;

    public RowColumnMultiplier(IRowColumnMultiplierHelper rcMultiplierHelper, IDTOHelper dTOHelper)
    {
        _rcMultiplierHelper = rcMultiplierHelper;
        _dTOHelper = dTOHelper;
    }

    public void FillContextInDirection(IXLWorksheet sheet, IReadOnlyDictionary<string, int> mapping,
        Orientation orientation, int step, IEnumerable<ContextCombination> contexts)
    {
        var isYOrientation = orientation == Orientation.Y;

        // The used extent bounds the copied range. Y copies rows from column 1 to the last used
        // column; X copies columns from copyFrom down to the last used row.
        var lastColumn = sheet.LastColumnUsed().ColumnNumber();
        var lastRow = sheet.LastRowUsed().RowNumber();

        var start = mapping["DATA"];
        var end = mapping["DATAEND"];

        // For Y, copyFrom is not used (-1). For X, it is the smallest mapped row among the
        // open-axis ordinate codes of the first context, so the copied column range starts at the
        // first context row.
        var copyFrom = isYOrientation ?
            -1 :
            mapping // pick location of the open/semi-open axis (first only, assumption: contexts are represented as last rows/columns)
                    .Where(m => (contexts.First().Values.Keys).Select(c => _dTOHelper.GetOpenAxisOrdinateDtoCode(c.Axis).BusinessCode).Contains(m.Key))
                    .OrderBy(m => m.Value)
                    .Select(v => v.Value)
                    .First();


        _rcMultiplierHelper.FillContext(sheet, mapping, orientation, contexts.First(), start);

        var range = isYOrientation ? sheet.Range(start, 1, end, lastColumn) : sheet.Range(copyFrom, start, lastRow, end);

        Dictionary<int, IXLDataValidation>? rangeValidations = null;
        // Validations are keyed by column number and read before PrintCellValues writes the
        // copies.
        var addValidations = isYOrientation && step == 1; // for now add validations for y because it's only implemented there
        if(addValidations)
            rangeValidations = range.Cells().ToDictionary(c => c.WorksheetColumn().ColumnNumber(), c => c.GetDataValidation());

        _rcMultiplierHelper.PrintCellValues(sheet, range, mapping, contexts, orientation, start, copyFrom, step);

        if(addValidations)
            _rcMultiplierHelper.SetCellValidations(sheet, range, rangeValidations!, lastColumn);
    }
}
