/*
 * Contract for writing the datapoint sheet's header row.
 */
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export.ExportHelpers
{
	public interface IHeadersPrinter
	{
		void PrintHeaders(IXLWorksheet worksheet);
	}
}
