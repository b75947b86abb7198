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
            // The table code goes on every row, for context and fact columns alike.
            worksheet.Cell(rowID, 1).SetValue(repository.Code.TableCode);

            // Only fact columns carry row, column and sheet codes; context rows leave columns 2 to
            // 4 empty.
            if (column is IDDSFactColumn)
            {
                worksheet.Cell(rowID, 2).SetValue(column.DDSRCCode.RowCode);
                worksheet.Cell(rowID, 3).SetValue(column.DDSRCCode.ColumnCode);
                worksheet.Cell(rowID, 4).SetValue(column.DDSRCCode.SheetCode);
            }

            // A null index is written as a null value.
            worksheet.Cell(rowID, 6).SetValue(rowIndex);
            // Column 7 holds the converted value; enum members appear as labels.
            worksheet.Cell(rowID, 7).Value = XLCellValue.FromObject(_valueConverter.GetValue(column, ddsRow));
        }
    }
}
