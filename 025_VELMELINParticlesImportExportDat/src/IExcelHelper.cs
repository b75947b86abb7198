/*
 * Contract for obtaining the workbook that an export writes into.
 */
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export
{
	public interface IExcelHelper
	{
		IXLWorkbook GetWorkbook();
	}
}
