/*
 * Writes the cells every datapoint sheet row shares: table code, index and value for any column,
 * and row, column and sheet codes for fact columns only. The value passes through the value
 * converter, so enumeration members appear as labels rather than IDs.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    using VELMELIN.RTK.DDS.Repository;
    using VELMELIN.RTK.DDS.Structure.Model;
    using ClosedXML.Excel;

    public sealed class CommonColumnsPrinter : ICommonColumnsPrinter
    {
        private readonly IValueConverter _valueConverter;

        public CommonColumnsPrinter(IValueConverter valueConverter)
        {
            _valueConverter = valueConverter;
        }

        public void PopulateCommonColumns(IXLWorksheet worksheet, int? rowIndex, int rowID, IDDSRepository repository, IDDSRow ddsRow, IDDSColumn column)
        {
            worksheet.Cell(rowID, ExcelConst.Columns.Numbers.Table).SetValue(repository.Code.TableCode);

            // Context columns leave the row, column and sheet cells empty. DatapointListPrinter
            // fills their Dimension cell instead.
            if (column is IDDSFactColumn)
            {
                worksheet.Cell(rowID, ExcelConst.Columns.Numbers.Row).SetValue(column.DDSRCCode.RowCode);
                worksheet.Cell(rowID, ExcelConst.Columns.Numbers.Column).SetValue(column.DDSRCCode.ColumnCode);
                worksheet.Cell(rowID, ExcelConst.Columns.Numbers.Sheet).SetValue(column.DDSRCCode.SheetCode);
            }

            worksheet.Cell(rowID, ExcelConst.Columns.Numbers.Index).SetValue(rowIndex);
            // FromObject sets the cell type from the runtime type of the converted value, so
            // numbers stay numeric in the sheet.
            worksheet.Cell(rowID, ExcelConst.Columns.Numbers.Value).Value = XLCellValue.FromObject(_valueConverter.GetValue(column, ddsRow));
        }
    }
}
