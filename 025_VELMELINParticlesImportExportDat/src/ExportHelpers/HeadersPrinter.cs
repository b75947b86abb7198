/*
 * Writes the eight header captions into row 1 of the datapoint sheet, in the column positions that
 * the datapoint and common-columns printers fill from row 2 onward.
 */
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export.ExportHelpers
{
	public sealed class HeadersPrinter : IHeadersPrinter
	{
		public void PrintHeaders(IXLWorksheet worksheet)
		{
			worksheet.Cell(1, 1).SetValue("Table Code");
			worksheet.Cell(1, 2).SetValue("Row Code");
			worksheet.Cell(1, 3).SetValue("Column Code");
			worksheet.Cell(1, 4).SetValue("Sheet Code");
			worksheet.Cell(1, 5).SetValue("Dimension");
			worksheet.Cell(1, 6).SetValue("Index");
			worksheet.Cell(1, 7).SetValue("Value");
			worksheet.Cell(1, 8).SetValue("Currency");
		}
	}
}
