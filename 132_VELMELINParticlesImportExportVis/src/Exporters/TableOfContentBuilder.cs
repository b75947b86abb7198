/*
 * Rebuilds a "Table of Contents" worksheet at the first position. It lists each DDS structure's
 * table code, with a hyperlink to its sheet, and its English label. Reported tables are shown in
 * bold; for those with an open Z axis, the link targets the first sheet copy. It then deletes
 * sheets whose names have no space and match no exported table code, keeping the last two of them,
 * and finally styles the sheet.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;
using ClosedXML.Excel;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;
public class TableOfContentBuilder : ITableOfContentBuilder
{
    private readonly IDDSHelper _ddsHelper;
    private readonly ITableRepository _tableRepository;
    private readonly ILabelRepository _labelRepository;

    public TableOfContentBuilder(IDDSHelper ddsHelper, ITableRepository tableRepository, ILabelRepository labelRepository)
    {
        _ddsHelper = ddsHelper;
        _tableRepository = tableRepository;
        _labelRepository = labelRepository;
    }

    public void Build(IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsStructure, IXLWorkbook workbook)
    {
        // Labels for all tables are loaded once. ToDictionary throws on a duplicate table code,
        // and the lookup in the loop throws for a code that is missing.
        var tableDescriptions = _tableRepository.GetAll().ToDictionary(t => t.TableCode.BusinessCode, t => _labelRepository.GetLabel(t.Code, "en", "label"));

        // Any earlier sheet with this name is removed so the new one can be added under the same
        // name at position 1.
        if(workbook.Worksheets.Any(x => x.Name == "Table of Contents"))
        {
            workbook.Worksheet("Table of Contents").Delete();
        }
        var contentSheet = workbook.AddWorksheet("Table of Contents", 1);

        contentSheet.Cell("A1").SetValue("Table Code");
        contentSheet.Cell("B1").SetValue("Description");

        var row = 2;

        foreach(var (structure, dds) in ddsStructure)
        {
            var code = structure.Table.TableCode.BusinessCode;

            var tableDescription = tableDescriptions[code];

            var tableCodeNameCell = contentSheet.Cell(row, 1);
            tableCodeNameCell.SetValue(code);
            // The default target is A1 of the sheet named after the table code; the name is quoted
            // inside the address.
            tableCodeNameCell.SetHyperlink(new XLHyperlink($"'{code}'!A1"));

            if(_ddsHelper.IsReported(dds))
            {
                // Single throws if two structures share this code. An open Z axis means
                // SheetMultiplier replaced the sheet with "code C1", "code C2" and so on, so the
                // link is moved to C1.
                bool isTableVariableTable = _ddsHelper.ContainsOpenAxis(ddsStructure.Keys.Single(str => str.Table.TableCode.BusinessCode == code), Orientation.Z);
                if(isTableVariableTable)
                {
                    tableCodeNameCell.GetHyperlink().InternalAddress = $"'{code} C1'!A1";
                }

                tableCodeNameCell.Style.Font.Bold = true;
            }

            contentSheet.Cell(row, 2).SetValue(tableDescription);

            row++;
        }

        // Candidates are sheet names with no space, which excludes "Table of Contents" and the "
        // Cn" copies, and that are not exported table codes.
        var duplicateSheetsNoLongerInUse = workbook.Worksheets.Select(w => w.Name).Where(n => !n.Contains(' ')).Except(ddsStructure.Keys.Select(s => s.Table.TableCode.BusinessCode));

        // The last two candidates in workbook order are kept, so five candidates delete the first
        // three. With fewer than two, Take gets a negative count and nothing is deleted.
        duplicateSheetsNoLongerInUse = duplicateSheetsNoLongerInUse.Take(duplicateSheetsNoLongerInUse.Count() - 2)
            .ToList();

        foreach(var duplicateSheet in duplicateSheetsNoLongerInUse)
        {
            workbook.Worksheet(duplicateSheet).Delete();
        }

        contentSheet.CellsUsed().Style.Font.FontSize = 9;
        contentSheet.Columns().AdjustToContents();
        contentSheet.ShowGridLines = false;
    }
}
