using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers;

/// <summary>
/// Helper class based on the OpenXml library to help import large Excel spreadsheets
/// and offers a reliable performance when reading large capacity Excel files
/// </summary>
public class OpenXMLWorkbookHelper : IDisposable {
    private readonly Stream _stream;
    private readonly SpreadsheetDocument _spreadSheetDocument;
    private readonly WorkbookPart _workbookPart;
    private readonly WorksheetPart _worksheetPart;

    /// <summary>
    /// <see cref="OpenXMLWorkbookHelper"/> class constructor
    /// </summary>
    /// <param name="stream">The stream used to create the <see cref="OpenXMLWorkbookHelper"/> class instance</param>
    /// <param name="sheetName">The name of the sheet from which the cell will be retrieved</param>
    /// <exception cref="WorksheetNotFoundException">Thrown when the sheet name passes as parameter doesn't match with the sheet name found in the Excel workbook</exception>
    public OpenXMLWorkbookHelper(Stream stream, string sheetName) {
        // The helper takes ownership of the stream and disposes it in Dispose, so callers must not
        // reuse it afterwards.
        _stream = stream;

        // Opens the Excel file for reading
        _spreadSheetDocument = SpreadsheetDocument.Open(_stream, false);

        // Gets the current workbook for the Excel file
        _workbookPart = _spreadSheetDocument.WorkbookPart;

        // Gets the Excel sheet by name
        var sheet = _workbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name == sheetName).FirstOrDefault();
        // Sheet names are matched exactly and case-sensitively; only the first sheet with that
        // name is used.
        if (sheet == null) throw new WorksheetNotFoundException();

        // Gets the worksheet for the Excel sheet
        _worksheetPart = (WorksheetPart)_workbookPart.GetPartById(sheet.Id);
    }

    /// <summary>
    /// Allows retrieving the value from a cell using cell address
    /// </summary>
    /// <param name="cellAddress">The cell address</param>
    /// <returns>Returns the cell value</returns>
    public string GetCell(CellAddress cellAddress) {
        // Gets the cell by address used
        var cell = _worksheetPart.Worksheet.Descendants<Cell>().Where(c => c.CellReference == cellAddress.ExcelAddress).FirstOrDefault();

        // A missing cell yields an empty string rather than null, so empty and absent cells look
        // the same to callers.
        string value = string.Empty;

        if (cell != null) {
            value = cell.InnerText;

            // Gets the shared string table if any
            var sstPart = _workbookPart.SharedStringTablePart;

            // Cells without a data type are numbers or inline values whose text is returned as
            // stored, so numbers come back unformatted.
            if (cell.DataType != null) {
                if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString) {
                    // For shared strings the cell text is an index into the shared string table,
                    // e.g. "3" selects the fourth entry.
                    value = sstPart.SharedStringTable.ChildElements[int.Parse(value)].InnerText;
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Releases all managed resources
    /// </summary>
    public void Dispose() {
        // Stream and document are disposed together and any error during disposal is swallowed so
        // Dispose never throws.
        try {
            _stream?.Dispose();
            _spreadSheetDocument?.Dispose();
        } catch {
        }
    }
}
