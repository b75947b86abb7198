/*
 * Returns a new, empty ClosedXML workbook on every call.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export
{
    using ClosedXML.Excel;

    public sealed class ExcelHelper : IExcelHelper
    {
        public IXLWorkbook GetWorkbook()
        {
            return new XLWorkbook();
        }
    }
}
