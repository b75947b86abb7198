/*
 * Writes the eight column titles into row 1 of the datapoint sheet, one per ExcelConst column
 * number. DatapointListPrinter starts data at row 2 so these titles stay intact.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    using ClosedXML.Excel;

    public sealed class HeadersPrinter : IHeadersPrinter
    {
        public void PrintHeaders(IXLWorksheet worksheet)
        {
            worksheet.Cell(1, ExcelConst.Columns.Numbers.Table).SetValue("Table Code");
            worksheet.Cell(1, ExcelConst.Columns.Numbers.Row).SetValue("Row Code");
            worksheet.Cell(1, ExcelConst.Columns.Numbers.Column).SetValue("Column Code");
            worksheet.Cell(1, ExcelConst.Columns.Numbers.Sheet).SetValue("Sheet Code");
            // Only context rows fill Dimension, and only monetary facts fill Currency. In other
            // rows those columns stay blank.
            worksheet.Cell(1, ExcelConst.Columns.Numbers.Dimension).SetValue("Dimension");
            worksheet.Cell(1, ExcelConst.Columns.Numbers.Index).SetValue("Index");
            worksheet.Cell(1, ExcelConst.Columns.Numbers.Value).SetValue("Value");
            worksheet.Cell(1, ExcelConst.Columns.Numbers.Currency).SetValue("Currency");
        }
    }
}
