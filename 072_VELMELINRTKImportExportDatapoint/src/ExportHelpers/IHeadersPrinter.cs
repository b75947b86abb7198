/*
 * Declares a single operation that writes headers into a supplied ClosedXML worksheet.
 */
using ClosedXML.Excel;

namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    public interface IHeadersPrinter
    {
        void PrintHeaders(IXLWorksheet worksheet);
    }
}
