/*
 * Reads single cell values from one named worksheet through the Open XML SDK, keeping the file
 * stream and the document open until disposed. The constructor opens the file read-only, finds the
 * sheet by name and keeps its part. GetCell searches that sheet for a cell reference and turns a
 * shared-string index into its text.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Readers.Helpers
{
    public class OpenXMLWorkbookHelper : IDisposable
    {
        private readonly Stream _stream;
        private readonly SpreadsheetDocument _spreadSheetDocument;
        private readonly WorkbookPart _workbookPart;
        private readonly WorksheetPart _worksheetPart;

        public OpenXMLWorkbookHelper(string path, string sheetName)
        {
            _stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            _spreadSheetDocument = SpreadsheetDocument.Open(_stream, false);
            _workbookPart = _spreadSheetDocument.WorkbookPart;
            var sheet = _workbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name == sheetName).FirstOrDefault();
            // An unknown sheet name throws before the worksheet part is looked up.
            if (sheet == null) throw new WorksheetNotFoundException();

            _worksheetPart = (WorksheetPart)_workbookPart.GetPartById(sheet.Id);
        }

        public string GetCell(CellAddress cellAddress)
        {
            // Each call scans the sheet's cells in order until the reference matches; a missing
            // cell returns null.
            var theCell = _worksheetPart.Worksheet.Descendants<Cell>().Where(c => c.CellReference == cellAddress.ExcelAddress).FirstOrDefault();
            string ret = null;
            if (theCell != null)
            {
                ret = theCell.InnerText;
                var sharedStringTablePart = _workbookPart.SharedStringTablePart;
                if (theCell.DataType != null)
                {
                    if (theCell.DataType != null && theCell.DataType.Value == CellValues.SharedString)
                    {
                        // For shared-string cells, the inner text is an index into the shared
                        // string table.
                        ret = sharedStringTablePart.SharedStringTable.ChildElements[Int32.Parse(ret)].InnerText;
                    }
                }
            }
            return ret;
        }

        public void Dispose()
        {
            try
            {
                // Errors during disposal are swallowed, so Dispose never throws.
                _stream?.Dispose();
                _spreadSheetDocument?.Dispose();
            }
            catch { }
        }
    }
}
