/*
 * Writes the datapoint list onto one worksheet: PrintDatapoints puts the titles in row 1, then
 * PrintData walks each DDS structure and its repository rows and writes one sheet row per context
 * column and per non-null fact. Per-cell content comes from three helpers: CommonColumnsPrinter
 * fills the shared cells, DimensionHelper labels context columns and CurrencyResolver fills
 * currency for monetary facts. The running sheet row counter is shared across all structures. The
 * row index provider is reset at the start of each structure.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export
{
    using VELMELIN.RTK.DDS.Repository;
    using VELMELIN.RTK.DDS.Structure.Model;
    using VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers;
    using VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers;
    using VELMELIN.RTK.ReportRepository;
    using VELMELIN.RTK.Utilities.Enums;
    using ClosedXML.Excel;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class DatapointListPrinter : IDatapointListPrinter
    {
        private readonly IDimensionHelper _dimensionHelper;
        private readonly ICommonColumnsPrinter _commonColumnsPrinter;
        private readonly IHeadersPrinter _headerPrinter;
        private readonly ICurrencyResolver _currencyResolver;
        private readonly IRowIndexProvider _rowIndexProvider;

        public DatapointListPrinter(
            IDimensionHelper dimensionHelper,
            ICommonColumnsPrinter commonColumnsPrinter,
            IHeadersPrinter headerPrinter,
            ICurrencyResolver currencyResolver,
            IRowIndexProvider rowIndexProvider
        )
        {
            _dimensionHelper = dimensionHelper;
            _commonColumnsPrinter = commonColumnsPrinter;
            _headerPrinter = headerPrinter;
            _currencyResolver = currencyResolver;
            _rowIndexProvider = rowIndexProvider;
        }

        /// <summary>
        /// Headers must be printed before the data, because PrintData starts at row 2 and assumes
        /// row 1 is taken.
        /// </summary>
        public void PrintDatapoints(IXLWorksheet worksheet, IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsStructures, IReport report)
        {
            _headerPrinter.PrintHeaders(worksheet);
            PrintData(worksheet, ddsStructures, report);
        }

        private void PrintData(IXLWorksheet worksheet, IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsStructures, IReport report)
        {
            // Sheet row counter. It starts below the header row and is never reset, so structures
            // follow each other on the sheet without gaps.
            int index = 2;

            foreach (KeyValuePair<IDDSStructure, IDDSRepository> pair in ddsStructures)
            {
                // Resetting per structure makes the Index column restart for each table rather
                // than run on from the previous one.
                _rowIndexProvider.Reset();

                IDDSStructure structure = pair.Key;
                IDDSRepository repository = pair.Value;

                foreach (IDDSRow ddsRow in repository.Rows)
                {
                    // The index is taken before the empty-row check, so an all-null repository row
                    // still uses up an index even though it prints nothing.
                    int? rowIndex = _rowIndexProvider.GetNextIndex(structure);

                    if (ddsRow.Values.Any(x => x != null))
                    {
                        // Each context column gets its own sheet row carrying its dimension label.
                        // For example, a row with 2 context columns and 3 facts, one of them null,
                        // writes 2 + 2 = 4 sheet rows and advances index by 4.
                        foreach (var ddsColumn in structure.ContextColumns)
                        {
                            _commonColumnsPrinter.PopulateCommonColumns(worksheet, rowIndex, index, repository, ddsRow, ddsColumn);
                            worksheet.Cell(index, ExcelConst.Columns.Numbers.Dimension).SetValue(_dimensionHelper.GetDimensionLabel(ddsColumn.DimensionCode.ID));
                            index++;
                        }

                        foreach (var factColumn in structure.FactColumns)
                        {
                            // Null facts are skipped and do not advance index, so they leave no
                            // blank rows.
                            if (ddsRow[factColumn.ColumnName] != null)
                            {
                                _commonColumnsPrinter.PopulateCommonColumns(worksheet, rowIndex, index, repository, ddsRow, factColumn);

                                // Monetary columns get the row's currency, or the report's
                                // for a single-currency column.
                                if (factColumn.DataType == DataType.MONETARY)
                                    worksheet.Cell(index, ExcelConst.Columns.Numbers.Currency).SetValue(_currencyResolver.GetCurrency(factColumn, ddsRow, report));

                                index++;
                            }
                        }
                    }
                }
            }
        }
    }
}
