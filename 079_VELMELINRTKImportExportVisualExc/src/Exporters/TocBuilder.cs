/*
 * Replaces the workbook's first sheet with a table of contents listing each table code,
 * hyperlinked to its sheet, next to its description. Reported tables are bolded, and open-Z ones
 * link to their first " C1" copy. Sheets with no space in their name that match no listed table
 * are then deleted, apart from the last two of them.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers;
using ClosedXML.Excel;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Exporters
{
    internal class TocBuilder
    {
        internal void Build(IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddss, DDSHelpers helpers, XLWorkbook wbk, ITableRepository tableRepo)
        {
            // Each table's concept code is paired with its first label. The lookup below throws if
            // a listed table code is absent here.
            var tableDescriptions = tableRepo.GetAll().ToDictionary(t => t.Code.ConceptCode, t => t.Label.First().Value);

            wbk.Worksheet(1).Delete();

            var tableOfContents = wbk.AddWorksheet("Table of Contents", 1);
            tableOfContents.Cell("A1").SetValue("Table Code");
            tableOfContents.Cell("B1").SetValue("Description");

            int currLine = 2;

            foreach (var dds in ddss)
            {
                var tableCode = dds.Key.TableCode.Code;

                var description = tableDescriptions[tableCode];
                var link = tableOfContents.Cell(currLine, 1);
                link.SetValue(tableCode);
                link.SetHyperlink(new XLHyperlink("'" + tableCode + "'" + "!A1"));

                if (helpers.IsReported(dds.Value))
                {
                    link.Style.Font.Bold = true;

                    if (helpers.IsOpenZ(ddss.Keys.Single(str => str.TableCode.Code == tableCode)))
                    {
                        // Open-Z tables were split into "<code> C1", "<code> C2" and so on, so the
                        // link points at the first copy.
                        link.GetHyperlink().InternalAddress = "'" + tableCode + " C1'" + "!A1";
                    }
                }

                tableOfContents.Cell(currLine, 2).SetValue(description);

                currLine++;
            }

            // Names containing a space, such as the table of contents and the " C" copies, are
            // never candidates for deletion.
            var leftoverSheets = wbk.Worksheets.Select(w => w.Name).Where(n => !n.Contains(' ')).Except(ddss.Keys.Select(s => s.TableCode.Code));


            // Every leftover except the last two is dropped. With fewer than two leftovers Take
            // receives a non-positive count and nothing is deleted. ToList fixes the names before
            // the loop starts deleting sheets.
            leftoverSheets = leftoverSheets.Take(leftoverSheets.Count() - 2).ToList();

            foreach (var sheetName in leftoverSheets)
            {
                wbk.Worksheet(sheetName).Delete();
            }


            tableOfContents.CellsUsed().Style.Font.FontSize = 9;
            tableOfContents.Columns().AdjustToContents();
            tableOfContents.ShowGridLines = false;

        }
    }
}
