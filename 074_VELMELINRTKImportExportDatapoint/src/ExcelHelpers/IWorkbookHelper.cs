/*
 * Abstracts opening a file path as a stream and loading that stream as a ClosedXML workbook.
 */
using ClosedXML.Excel;
using System.IO;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ExcelHelpers
{
    public interface IWorkbookHelper
    {
        Stream GetStream(string path);

        IXLWorkbook GetWorkbook(Stream stream);
    }
}
