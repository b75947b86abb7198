/*
 * Applies the common cell and range formatting for the exported sheets: merging with thin outer
 * borders, and preparing single cells with alignment, wrapping, font size and sizing.
 */
using System;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers
{
    public class ExcelHelper : IExcelHelper
    {
        /// <summary>
        /// Each side gets Thin or None, so passing false clears a border the template already had.
        /// </summary>
        private void SetBorder(IXLRange range, bool top, bool right, bool bottom, bool left)
        {
            range.Style.Border.TopBorder = top ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
            range.Style.Border.RightBorder = right ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
            range.Style.Border.BottomBorder = bottom ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
            range.Style.Border.LeftBorder = left ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
        }

        public IXLRange Merge(IXLWorksheet sheet, int fromRow, int fromColumn, int toRow, int toColumn, bool includeBorder = true)
        {
            var range = sheet.Range(fromRow, fromColumn, toRow, toColumn);
            // The range is merged before the border is set, so the border outlines the whole
            // merged block.
            range.Merge();

            if(includeBorder) SetBorder(range, true, true, true, true);
            return range;
        }

        public IXLCell PrepareCell(IXLWorksheet sheet, int row, int column, bool highRow = true, bool includeBorder = true)
        {
            var cell = sheet.Cell(row, column);
            // Right alignment already set on the cell is kept. Every other horizontal alignment is
            // forced to Left.
            if (cell.Style.Alignment.Horizontal != XLAlignmentHorizontalValues.Right)
                cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;

            cell.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
            cell.Style.Alignment.WrapText = true;
            cell.Style.Font.FontSize = 9;
            // Width and height apply to the whole worksheet column and row, not just this cell.
            cell.WorksheetColumn().Width = 15;
            if(highRow) cell.WorksheetRow().Height = 40;

            if (includeBorder) SetBorder(cell.AsRange(), true, true, true, true);

            return cell;
        }
    }
}
