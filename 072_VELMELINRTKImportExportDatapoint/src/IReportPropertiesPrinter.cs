/*
 * Declares an operation that writes a report's properties into a supplied ClosedXML worksheet.
 */
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.ImportExport.DatapointList.Export
{
    public interface IReportPropertiesPrinter
    {
        void PrintReportPropertesWorksheet(ClosedXML.Excel.IXLWorksheet worksheet, IReport report);
    }
}
