/*
 * Contract for writing a report's properties onto a given worksheet.
 */
using VELMELIN.Particles.ReportRepository;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export
{
	public interface IReportPropertiesPrinter
	{
		void PrintReportPropertesWorksheet(IXLWorksheet worksheet, IReport report);
	}
}
