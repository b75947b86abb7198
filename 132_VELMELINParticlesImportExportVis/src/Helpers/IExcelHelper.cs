/*
 * Declares two worksheet helpers, one returning a range and one returning a cell; both take
 * includeBorder, which defaults to true.
 */
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public interface IExcelHelper
{
    IXLRange Merge(IXLWorksheet sheet, int fromRow, int fromColumn, int toRow, int toColumn, bool includeBorder = true);

    IXLCell PrepareCell(IXLWorksheet sheet, int row, int column, bool highRow = true, bool includeBorder = true);
}
