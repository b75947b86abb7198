/*
 * Declares worksheet operations driven by a string-to-int mapping and an orientation: one for a
 * single context at a position, one for many contexts over a range, and one that applies int-keyed
 * data validations.
 */
using System.Collections.Generic;
using VELMELIN.DPM.Model.Enums;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public interface IRowColumnMultiplierHelper
{
    void FillContext(IXLWorksheet worksheet, IReadOnlyDictionary<string, int> mapping, Orientation orientation, ContextCombination context, int position);

    void PrintCellValues(IXLWorksheet worksheet, IXLRange range,
        IReadOnlyDictionary<string, int> mapping, IEnumerable<ContextCombination> contexts,
        Orientation orientation, int copyFrom, int copyFromRow, int step);

    void SetCellValidations(IXLWorksheet worksheet, IXLRange range, IReadOnlyDictionary<int, IXLDataValidation> dataValidations, int lastColumn);
}
