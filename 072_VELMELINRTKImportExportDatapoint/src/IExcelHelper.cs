/*
 * Declares a single method that returns a ClosedXML workbook for the export.
 */
using ClosedXML.Excel;

namespace VELMELIN.RTK.ImportExport.DatapointList.Export
{
    public interface IExcelHelper
    {
        IXLWorkbook GetWorkbook();
    }
}
