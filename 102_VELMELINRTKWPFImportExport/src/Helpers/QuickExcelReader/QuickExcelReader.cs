/*
 * Reads single cell values from one named worksheet of an xlsx file with the Open XML SDK, without
 * starting Excel. OpenXMLWorkbookHelper opens the file and finds the sheet once. It then turns
 * each cell lookup into text, following shared-string indexes. QuickReportPropertiesReader binds
 * it to the "Properties" sheet and reads fixed rows: 5 module code, 6 period, 7 currency, 8
 * identifier, 9 identifier schema. Each value comes back as a Result whose success flag is false
 * when the cell is missing or cannot be interpreted.
 */
using System;
using System.IO;
using System.Linq;
using VELMELIN.RTK.DPM.DTO;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VELMELIN.RTK.WPF.ImportExport.Helpers.QuickExcelReader;

/// <summary>
/// Thrown by the helper's constructor when no sheet carries the requested name.
/// </summary>
public sealed class WorksheetNotFoundException : Exception
{
}

internal sealed class OpenXMLWorkbookHelper : IDisposable
{
    private readonly Stream _stream;
    private readonly SpreadsheetDocument _spreadSheetDocument;
    private readonly WorkbookPart _workbookPart;
    private readonly WorksheetPart _worksheetPart;

    public OpenXMLWorkbookHelper(string path, string sheetName)
    {
        // The file is opened read-only but shared for read and write, so it can still be read
        // while another program has it open for writing.
        _stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        _spreadSheetDocument = SpreadsheetDocument.Open(_stream, false);
        _workbookPart = _spreadSheetDocument.WorkbookPart;

        // Takes the first sheet whose name matches exactly.
        Sheet? sheet = _workbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name == sheetName).FirstOrDefault();

        if (sheet is null)
        {
            throw new WorksheetNotFoundException();
        }


        _worksheetPart = (WorksheetPart)_workbookPart.GetPartById(sheet.Id);
    }


    public string? GetCell(CellAddress cellAddress)
    {
        // Scans every cell of the sheet on each call and matches on the A1-style reference text,
        // so a cell absent from the file gives null.
        Cell? cell = _worksheetPart.Worksheet.Descendants<Cell>().Where(c => c.CellReference == cellAddress.ExcelAddress).FirstOrDefault();

        string? value = null;


        if (cell is not null)
        {
            value = cell.InnerText;
            SharedStringTablePart sharedString = _workbookPart.SharedStringTablePart;

            // For shared-string cells, InnerText is an index into the workbook's string table; a
            // text of "3" yields the fourth entry. Other cells return their stored text as it is.
            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
            {
                value = sharedString.SharedStringTable.ChildElements[Int32.Parse(value)].InnerText;
            }
        }

        return value;
    }


    public void Dispose()
    {
        /*
        If for any reason any exception is thrown while disposing,
        the program must continue execution.
        */
        try
        {
            _stream?.Dispose();
            _spreadSheetDocument?.Dispose();
        }
        catch
        {
            // ignored
        }
    }
}

internal sealed class QuickReportPropertiesReader : IDisposable
{
    private readonly OpenXMLWorkbookHelper _workbookHelper;
    private readonly IModuleRepository _moduleRepository;

    public QuickReportPropertiesReader(IModuleRepository moduleRepository, string path)
    {
        _moduleRepository = moduleRepository;
        // The "Properties" sheet must exist, or construction fails with
        // WorksheetNotFoundException.
        _workbookHelper = new OpenXMLWorkbookHelper(path, "Properties");
    }


    public Result<string> GetCurrency() => GetCellResult(7);

    public Result<string> GetIdentifier() => GetCellResult(8);

    public Result<string> GetIdentifierSchema() => GetCellResult(9);

    public Result<IModule> GetModule()
    {
        Result<string> moduleCode = GetCellResult(5);


        if (moduleCode.IsSuccess)
        {
            // SingleOrDefault throws if two modules share the concept code; no match yields a
            // failed result.
            IModule? module =
                _moduleRepository.GetAll().SingleOrDefault(x => x.Code.ConceptCode == moduleCode.Value);

            if (module is not null)
            {
                return new(true, module);
            }
        }


        return new(false, null);
    }

    public Result<DateTime> GetPeriod()
    {
        Result<string> reference = GetCellResult(6);

        // Excel keeps dates as OLE Automation serial numbers, parsed here with the current
        // culture. A value of 1.5 means a day and a half past the epoch, i.e. noon of the
        // following day.
        if (reference.IsSuccess && double.TryParse(reference.Value, out var result))
        {
            DateTime date = DateTime.FromOADate(result);
            return new(true, date);
        }

        return new(false, default);
    }


    private Result<string> GetCellResult(int row)
    {
        // Every property is read from the cell at address (2, row) on the Properties sheet; a null
        // cell becomes a failed result.
        string? result = _workbookHelper.GetCell(new(2, row));
        return new(result is not null, result);
    }

    public void Dispose()
    {
        /*
        If for any reason any exception is thrown while disposing,
        the program must continue execution.
        */
        try
        {
            _workbookHelper.Dispose();
        }
        catch
        {
            // ignored
        }
    }
}
