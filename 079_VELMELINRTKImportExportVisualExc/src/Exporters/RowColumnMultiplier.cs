/*
 * Repeats a worksheet's template block once per context combination and writes each context's
 * header values into its copy. In column-based layout the block is a band of rows copied downward;
 * otherwise it is a band of columns copied to the right. The first context is written into the
 * template before copying, and each later copy then has its own context written over it. When a
 * single-row template is repeated row by row, values and styles are copied cell by cell, and
 * afterwards the template's data validation and a thin border are spread over the whole filled
 * range.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.RTK.Utilities.Enums;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Exporters
{
    internal class RowColumnMultiplier
    {
        ExcelHelpers excelHelpers = new ExcelHelpers();
        /// <summary>
        /// The mapping must contain "DATA" and "DATAEND" plus a position for every context column's
        /// RcCode. Contexts must not be empty, because the first one is read with First.
        /// </summary>
        internal void FillContextInDirection(IXLWorksheet sheet, Dictionary<string, int> mapping, HeaderOrientation orientation, int step, IEnumerable<ContextCombination> contexts, DTOHelpers dto)
        {
            bool isColumnBased = orientation == HeaderOrientation.ColumnBased;

            int columnsCount = sheet.LastColumnUsed().ColumnNumber();
            int rowsCount = sheet.LastRowUsed().RowNumber();

            int dataBegin = mapping["DATA"];
            int dataEnd = mapping["DATAEND"];

            // In row-based layout this is the smallest mapped position among the first context's
            // column codes. It becomes the top row of the copied band and of every copy target.
            int headerLineNo = isColumnBased ? -1 : mapping.Where(m => contexts.First().Values.Keys.Select(c => c.RcCode).Contains(m.Key)).OrderBy(m => m.Value).Select(v => v.Value).First();


            // The template is filled with the first context before it is copied. Each copy
            // therefore starts with the first context's values until FillContext overwrites them.
            FillContext(sheet, mapping, orientation, contexts.First(), dataBegin, dto);

            // Column-based takes rows DATA..DATAEND across every used column. Row-based takes
            // columns DATA..DATAEND from the header line down to the last used row.
            var toCopy = (isColumnBased) ? sheet.Range(dataBegin, 1, dataEnd, columnsCount) : sheet.Range(headerLineNo, dataBegin, rowsCount, dataEnd);

            Dictionary<int, IXLDataValidation> indexedDataValidation = null; //only for ColumnBased

            // only for column based if Step = 1
            if (isColumnBased && step == 1)
            {
                // Each cell is keyed by its column number. This only works when the template is
                // one row (DATA equal to DATAEND), since otherwise a column number would be added
                // twice.
                indexedDataValidation = toCopy.Cells().ToDictionary(c => c.WorksheetColumn().ColumnNumber(), c => c.GetDataValidation());
            }

            for (int i = 1; i < contexts.Count(); i++)
            {
                var context = contexts.ElementAt(i);

                // For example, with DATA 10 and step 2, the context at index 3 lands at row or
                // column 16.
                int position = dataBegin + (i * step);
                var copyTo = (isColumnBased) ? sheet.Cell(position, 1) : sheet.Cell(headerLineNo, position);
                if (indexedDataValidation != null)
                {
                    // The cell-by-cell copy is used only when validation was captured, that is,
                    // for a column-based layout with step 1.
                    CopyValues(toCopy, copyTo, sheet);
                }
                else
                {
                    toCopy.CopyTo(copyTo);
                }
                FillContext(sheet, mapping, orientation, context, position, dto);
            }

            if (indexedDataValidation != null)
            {

                var dataStart = toCopy.Rows().First().RowNumber();
                // Reading the last used row after all copies means the validation covers every
                // generated row. Clamping keeps the range valid when nothing was written below the
                // template.
                var lastDataRow = sheet.RowsUsed().Last().RowNumber();
                if(lastDataRow < dataStart)
                {
                    lastDataRow = dataStart;
                }

                //apply the data validation of the first line to the whole data range
                foreach (var kvp in indexedDataValidation)
                {
                    int col = kvp.Key;
                    IXLDataValidation originalDV = kvp.Value;


                    var validationRange = sheet.Range(dataStart, col, lastDataRow, col);
                    var newDV = validationRange.SetDataValidation();
                    newDV.AllowedValues = originalDV.AllowedValues;
                    newDV.Value = originalDV.Value;
                }


                //just set border to whole range
                var firstCol = toCopy.Columns().First().ColumnNumber();
                var border = sheet.Range(dataStart, firstCol, lastDataRow, columnsCount);
                // Setting the outside border on each cell, not on the range, gives every cell its
                // own thin frame.
                border.Cells().Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
            }

        }

        /// <summary>
        /// Copies values and styles of a single row while keeping the data validation of the target
        /// </summary>
        /// <param name="copyRange">copy source</param>
        /// <param name="copyTarget">Single target cell</param>
        /// <param name="sheet"></param>
        private void CopyValues(IXLRange copyRange, IXLCell copyTarget, IXLWorksheet sheet)
        {
            // Only the target's row is used, and columns come from the source. The target cell's
            // own column is therefore ignored. Single requires the source range to be exactly one
            // row.
            var sourceRow = copyRange.Rows().Single().RowNumber();
            var targetRow = copyTarget.WorksheetRow().RowNumber();

            //we need to preserve validation, just values and styles
            foreach (var col in copyRange.Columns())
            {
                var colNum = col.ColumnNumber();
                var source = sheet.Cell(sourceRow, colNum);
                var target = sheet.Cell(targetRow, colNum);
                target.SetValue(source.Value);
                target.Style = source.Style;
            }
        }





        private void FillContext(IXLWorksheet sheet, Dictionary<string, int> mapping, HeaderOrientation orientation, ContextCombination context, int position, DTOHelpers dto)
        {
            foreach (var pair in context.Values)
            {
                var code = pair.Key.RcCode;

                // The position and the mapped header index are passed in this order for
                // column-based layout and swapped otherwise. This matches the direction the copies
                // were laid out in.
                var headerXPos = (orientation == HeaderOrientation.ColumnBased) ? position : mapping[code];
                var headerYPos = (orientation == HeaderOrientation.ColumnBased) ? mapping[code] : position;

                var cell = excelHelpers.PrepareCell(sheet, headerXPos, headerYPos, false);

                var label = pair.Key.ColumnName;
                dynamic value = null;

                if (pair.Key is IDDSSemiOpenContextColumn)
                {
                    var openCol = pair.Key as IDDSSemiOpenContextColumn;
                    // Single throws if no possible member, or more than one, has the stored ID.
                    var member = openCol.PossibleMembers.Single(m => m.ID == pair.Value);

                    value = dto.ResolveMemberValue(member.XBRL, member.ID);
                }
                else
                {
                    value = pair.Value; //Exact value, no label
                }

                if (value != null)
                {
                    cell.SetValue(value);
                }
                else
                {
                    // Clearing only the contents keeps the cell's formatting from the template.
                    cell.Clear(XLClearOptions.Contents);
                }
            }
        }


    }
}
