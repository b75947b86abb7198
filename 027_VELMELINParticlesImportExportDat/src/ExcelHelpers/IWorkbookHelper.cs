/*
 * Declares a contract that opens an Excel workbook from a stream.
 */
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ExcelHelpers
{
    public interface IWorkbookHelper
    {
        IXLWorkbook GetWorkbook(Stream stream);
    }
}
