/*
 * Opens a ClosedXML workbook directly over the given stream.
 */
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ExcelHelpers
{
    public sealed class WorkbookHelper : IWorkbookHelper
    {
        public IXLWorkbook GetWorkbook(Stream stream) => new XLWorkbook(stream);
    }
}
