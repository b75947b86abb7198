/*
 * Opens a file read-only while other processes may still read and write it, and loads a stream as
 * a ClosedXML workbook.
 */
using ClosedXML.Excel;
using System.IO;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ExcelHelpers
{
    public sealed class WorkbookHelper : IWorkbookHelper
    {
        public Stream GetStream(string path)
            => File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

        public IXLWorkbook GetWorkbook(Stream stream)
            => new XLWorkbook(stream);
    }
}
