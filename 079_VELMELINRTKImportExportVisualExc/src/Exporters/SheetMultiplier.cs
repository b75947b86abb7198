/*
 * Makes one copy of a base worksheet for each sheet-level context combination, writes that
 * context's values into row 2 of the copy, and then deletes the base sheet. The returned
 * dictionary pairs each context with its sheet, so later steps can fill the right copy.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.PRIVEVIO.ImportExport.VisualExcel.Mapping;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Exporters
{
    internal class SheetMultiplier
    {
        ExcelHelpers excelHelpers = new ExcelHelpers();
        internal Dictionary<ContextCombination, IXLWorksheet> Multiply(IXLWorksheet baseWorksheet, ContextSet context, TableExcelMapping mappings, DTOHelpers dto)
        {
            var result = new Dictionary<ContextCombination, IXLWorksheet>();

            var map = mappings.Sheets;

            List<ContextCombination> sheetContexts = context.SheetOrientations;
            int sheetsCount = sheetContexts.Count();

            int i = 1;
            foreach (var sheetContext in sheetContexts)
            {
                // A copy is named after the base sheet with a numbered suffix and placed right
                // after it. For example, base "T01" at position 3 with two contexts yields "T01
                // C1" at 4 and "T01 C2" at 5.
                var newSheet = baseWorksheet.CopyTo(string.Format("{0} C{1}", baseWorksheet.Name, i), baseWorksheet.Position + i);
                FillSheetContextValues(newSheet, map, sheetContext, dto);
                newSheet.ShowGridLines = false;

                result.Add(sheetContext, newSheet);
                i++;
            }

            // The base is deleted only after every copy exists, because each copy is made from it.
            baseWorksheet.Delete();
            return result;
        }

        private void FillSheetContextValues(IXLWorksheet sheet, Dictionary<string, int> mapping, ContextCombination sheetContext, DTOHelpers dto)
        {
            foreach (var pair in sheetContext.Values)
            {
                var code = pair.Key.RcCode;
                dynamic value = null;

                // Open columns store the literal value. Every other column is cast to a semi-open
                // column, and its member ID is resolved to a display value.
                if (pair.Key is IDDSOpenContextColumn)
                {
                    value = pair.Value; //Exact value, no label
                }
                else
                {
                    var openCol = pair.Key as IDDSSemiOpenContextColumn;
                    var member = openCol.PossibleMembers.Single(m => m.ID == pair.Value);

                    value = dto.ResolveMemberValue(member.XBRL, member.ID);

                }


                var headerXPos = mapping[code];
                var headerYPos = 2;//always 2nd row

                var cell = excelHelpers.PrepareCell(sheet, headerXPos, headerYPos, false);

                if (value != null)
                {
                    cell.SetValue(value);
                }
                else
                {
                    cell.Clear(XLClearOptions.Contents);
                }
            }
        }
    }
}
