/*
 * Supplies each caller with a new, empty ClosedXML workbook.
 */
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export
{
	public sealed class ExcelHelper : IExcelHelper
	{
		public IXLWorkbook GetWorkbook() => new XLWorkbook();
	}
}
