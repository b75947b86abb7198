/*
 * Wraps ClosedXML styling for the export sheets: SetBorder sets a thin or absent border on each
 * side of a range, Merge combines a range and can border it through SetBorder, and PrepareCell
 * applies the standard font, alignment, sizing and border to one cell and returns it.
 */
using ClosedXML.Excel;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers
{
    class ExcelHelpers
    {
        /// <summary>
        /// Each flag chooses Thin or None, so a false flag clears any existing border on that side.
        /// </summary>
        internal void SetBorder(IXLRange range, bool top, bool right, bool bottom, bool left)
        {
            range.Style.Border.TopBorder = top ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
            range.Style.Border.RightBorder = right ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
            range.Style.Border.BottomBorder = bottom ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
            range.Style.Border.LeftBorder = left ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
        }

        /// <summary>
        /// Row and column numbers are 1-based ClosedXML coordinates; with border true all four
        /// sides are set thin through SetBorder.
        /// </summary>
        internal IXLRange Merge(IXLWorksheet sheet, int fromRow, int fromColumn, int toRow, int toColumn, bool border = true)
        {
            var range = sheet.Range(fromRow, fromColumn, toRow, toColumn);

            range.Merge();
            if (border)
            {
                SetBorder(range, true, true, true, true);
            }

            return range;
        }

        internal IXLCell PrepareCell(IXLWorksheet sheet, int row, int column, bool wide = true, bool border = true)
        {
            var cell = sheet.Cell(row, column);

            // A Right alignment set earlier is kept; any other horizontal alignment becomes Left.
            if (cell.Style.Alignment.Horizontal !=
                ClosedXML.Excel.XLAlignmentHorizontalValues.Right)
            {
                cell.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
            }
            cell.Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
            cell.Style.Alignment.WrapText = true;
            cell.Style.Font.FontSize = 9;

            // Width 15 is set on the whole worksheet column, so it affects every cell in that
            // column, not just this one.
            cell.WorksheetColumn().Width = 15;

            if (wide)
            {
                // Height 40 applies to the entire worksheet row; passing wide as false leaves the
                // row height unchanged.
                cell.WorksheetRow().Height = 40;
            }

            if (border)
            {
                SetBorder(cell.AsRange(), true, true, true, true);
            }

            return cell;
        }
    }
}
