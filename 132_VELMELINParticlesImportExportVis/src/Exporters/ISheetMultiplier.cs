/*
 * Declares a contract that turns one base worksheet, a context set and table mappings into
 * worksheets keyed by context combination.
 */
using System.Collections.Generic;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;

public interface ISheetMultiplier
{
    IReadOnlyDictionary<ContextCombination, IXLWorksheet> Multiply(IXLWorksheet baseWorksheet, ContextSet context, ITableExcelMapping mappings);
}
