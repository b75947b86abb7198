/*
 * Copies the values of one group of spreadsheet rows into a single repository row. Each
 * spreadsheet row addresses one DDS column through its row, column and sheet codes in cells 2 to 4
 * and an optional dimension in cell 5. Cell 7 holds the value and cell 8 a currency for
 * multi-currency facts. The column's data type chooses between enumeration, date and plain fact
 * import. Problems found in the data are logged as warnings and the affected value is skipped, so
 * one bad spreadsheet row does not stop the rest of the group. Only GetCellValue throws, for cell
 * types it does not handle.
 */
using VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using System.Globalization;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers
{
    public sealed class DdsLoader : IDdsLoader
    {
        private readonly IDdsColumnResolver _ddsColumnResolver;
        private readonly IDimensionResolver _dimensionResolver;
        private readonly ICurrencyResolver _currencyResolver;
        private readonly IMemberResolver _memberResolver;
        private readonly IHierarchyNodeResolver _hierarchyNodeResolver;
        private readonly IHierarchyNodeRepository _hierarchyNodeRepository;
        private readonly ILogger _logger;

        public DdsLoader(IDdsColumnResolver ddsColumnResolver,
                         IDimensionResolver dimensionResolver,
                         ICurrencyResolver currencyResolver,
                         IMemberResolver memberResolver,
                         IHierarchyNodeResolver hierarchyNodeResolver,
                         IHierarchyNodeRepository hierarchyNodeRepository,
                         ILogger<DdsLoader> logger)
        {
            _ddsColumnResolver = ddsColumnResolver;
            _dimensionResolver = dimensionResolver;
            _currencyResolver = currencyResolver;
            _memberResolver = memberResolver;
            _hierarchyNodeResolver = hierarchyNodeResolver;
            _hierarchyNodeRepository = hierarchyNodeRepository;
            _logger = logger;
        }

        public void FillDdsRow(IDdsRepositoryRow ddsRow, IEnumerable<IXLRow> rowGroup)
        {
            // Every spreadsheet row in the group writes into the same repository row, so two
            // spreadsheet rows that resolve to the same column leave the later value in place.
            foreach (var row in rowGroup)
            {
                IDdsColumn? ddsColumn = ResolveDDSColumn(row, ddsRow.DdsRepository.DdsStructure);
                if (ddsColumn != null)
                {
                    // Context columns only get an emptiness warning here. Their value is still
                    // imported through the data-type branch below.
                    if (ddsColumn is IDdsContextColumn ddsContextColumn)
                        CheckContextValue(row.Cell(7), ddsContextColumn);
                    // Enumeration and date get dedicated handling, and every other data type is
                    // stored as the raw cell value.
                    if (ddsColumn.DataType == Commons.DataType.Enumeration)
                        ImportEnumeration(ddsRow, row, ddsColumn);
                    else if (ddsColumn.DataType == Commons.DataType.Date)
                        ImportDate(ddsRow, row, ddsColumn);
                    else
                        ImportFact(ddsRow, row, ddsColumn);
                }
            }
        }

        private IDdsColumn? ResolveDDSColumn(IXLRow row, IDdsStructure ddsStructure)
        {
            var rowCell = row.Cell(2);
            var rowCode = rowCell.GetString();
            var colCode = row.Cell(3).GetString();
            var sheetCode = row.Cell(4).GetString();
            var dimensionCell = row.Cell(5);

            // The dimension is resolved first because the column resolver takes it along with the
            // three codes. A null dimension is passed through when cell 5 is empty or cannot be
            // resolved.
            IDdsColumn? ddsColumn = _ddsColumnResolver.ResolveDdsColumn(rowCode, colCode, sheetCode, GetDimension(dimensionCell, ddsStructure.ContextColumns), ddsStructure);
            if (ddsColumn == null && _logger.IsEnabled(LogLevel.Warning))
                _logger.LogWarning("Excel row {excelRow}: unable to find ordinate (row: {row}, column: {column}, sheet: {sheet}, dimension: {dimension}) in table {table}.",
                                   rowCell.Address.RowNumber, rowCode, colCode, sheetCode, dimensionCell.GetString(), ddsStructure.Table.TableCode.BusinessCode);

            return ddsColumn;
        }

        /// <summary>
        /// Returns null for an empty dimension cell without logging. Otherwise it tries a
        /// resolution without a context column first, then each context column in order, and
        /// returns the first match. A warning is logged only when every attempt fails.
        /// </summary>
        private IDimension? GetDimension(IXLCell dimensionCell, IEnumerable<IDdsContextColumn> ddsContextColumns)
        {
            var dimensionValue = dimensionCell.GetString();
            if (string.IsNullOrEmpty(dimensionValue))
                return null;

            IDimension? dimension = _dimensionResolver.Resolve(dimensionValue, null);
            if (dimension == null)
            {
                foreach (var contextColumn in ddsContextColumns)
                {
                    dimension = _dimensionResolver.Resolve(dimensionValue, contextColumn);
                    if (dimension != null)
                        return dimension;
                }
                if (_logger.IsEnabled(LogLevel.Warning))
                    _logger.LogWarning("Excel cell {excelColumn}{excelRow}: unable to resolve dimension ID from value '{dimension}'.",
                                       dimensionCell.Address.ColumnLetter, dimensionCell.Address.RowNumber, dimensionValue);
            }

            return dimension;
        }

        private void CheckContextValue(IXLCell cell, IDdsContextColumn ddsContextColumn)
        {
            object? value = GetCellValue(cell.Value);
            // A null value and an empty string both count as empty.
            if (value == null || (value is string stringValue && string.IsNullOrEmpty(stringValue)))
            {
                // Only semi-open and open axes produce a warning, each naming its own dimension
                // code. Empty values on other axis kinds pass silently.
                if (ddsContextColumn.Axis is ISemiOpenAxis semiOpenAxis &&_logger.IsEnabled(LogLevel.Warning))
                    _logger.LogWarning("Excel cell {excelColumn}{excelRow}: dimension {dimension} value is empty.",
                                       cell.Address.ColumnLetter, cell.Address.RowNumber, semiOpenAxis.SemiOpenCategorisation.ExplicitDimensionCode.BusinessCode);
                else if (ddsContextColumn.Axis is IOpenAxis openAxis && _logger.IsEnabled(LogLevel.Warning))
                    _logger.LogWarning("Excel cell {excelColumn}{excelRow}: dimension {dimension} value is empty.",
                                       cell.Address.ColumnLetter, cell.Address.RowNumber, openAxis.TypedCategorisation.TypedDimensionCode.BusinessCode);
            }
        }

        private void ImportEnumeration(IDdsRepositoryRow ddsRow, IXLRow row, IDdsColumn ddsColumn)
        {
            var valueCell = row.Cell(7);
            var stringValue = valueCell.GetString();
            // An empty value cell leaves the column unset and logs nothing.
            if (!string.IsNullOrEmpty(stringValue))
            {
                // The member resolver is tried first, and the hierarchy node resolver is used only
                // when it finds nothing.
                IMember? member = _memberResolver.Resolve(stringValue, ddsColumn);
                if (member == null)
                    member = _hierarchyNodeResolver.Resolve(stringValue, ddsColumn);

                if (member != null)
                {
                    if (CheckEnumerationValue(stringValue, ddsColumn, member, valueCell))
                        ddsRow[ddsColumn] = member;
                }
                else if (_logger.IsEnabled(LogLevel.Warning))
                    _logger.LogWarning("Excel cell {excelColumn}{excelRow}: unable to resolve member from value '{value}'.",
                                       valueCell.Address.ColumnLetter, valueCell.Address.RowNumber, stringValue);
            }
        }

        /// <summary>
        /// For fact columns, the resolved member must appear among the flat hierarchy nodes of the
        /// cell's metric code, or the value is rejected with a warning. Columns of other kinds
        /// always pass.
        /// </summary>
        private bool CheckEnumerationValue(object value, IDdsColumn ddsColumn, IMember member, IXLCell cell)
        {
            if (ddsColumn is IDdsFactColumn factColumn)
            {
                // GetValueOrDefault turns a missing metric code into the type's default, which is
                // then looked up like any other code.
                var propertyTypeCode = factColumn.Cell.MetricCode.GetValueOrDefault();
                var flatNodes = _hierarchyNodeRepository.GetFlatHierarchyNodes(propertyTypeCode);
                if (!flatNodes.Any(x => x.MemberCode.Equals(member.Code)))
                {
                    if (_logger.IsEnabled(LogLevel.Warning))
                        _logger.LogWarning("Excel row {excelColumn}{excelRow}: provided value '{value}' is not a valid value in for cell {cell}.",
                                           cell.Address.ColumnLetter, cell.Address.RowNumber, value, factColumn.Cell.TableCellCode);
                    return false;
                }
            }

            return true;
        }

        private void ImportDate(IDdsRepositoryRow ddsRow, IXLRow row, IDdsColumn ddsColumn)
        {
            var cell = row.Cell(7);
            // A cell that ClosedXML can read as a DateTime is stored as a DateTime.
            if (cell.TryGetValue(out DateTime value))
                ddsRow[ddsColumn] = value;
            else
            {
                // Text is parsed with the invariant culture and stored as a DateOnly, so any
                // time-of-day part is dropped. A parse failure is caught and logged, and an empty
                // string is skipped silently.
                var stringValue = row.Cell(7).GetString();
                try
                {
                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        var dateTime = Convert.ToDateTime(stringValue, CultureInfo.InvariantCulture);
                        var dateOnly = DateOnly.FromDateTime(dateTime);
                        ddsRow[ddsColumn] = dateOnly;

                    }
                }
                catch
                {
                    if (_logger.IsEnabled(LogLevel.Warning))
                        _logger.LogWarning("Excel cell {excelColumn}{excelRow}: unable to parse value '{stringValue}' to date time.",
                                           cell.Address.ColumnLetter, cell.Address.RowNumber, stringValue);
                }
            }
        }

        private void ImportFact(IDdsRepositoryRow ddsRow, IXLRow row, IDdsColumn ddsColumn)
        {
            var valueCell = row.Cell(7);
            object? value = GetCellValue(valueCell.Value);
            // Blank cells and empty strings are skipped. Booleans, numbers, text and dates are
            // stored with the type GetCellValue returned.
            if (value is string stringValue ? !string.IsNullOrEmpty(stringValue) : value != null)
            {
                ddsRow[ddsColumn] = value;

                // The fact value is already stored at this point, so an unresolved currency leaves
                // the value in the row without a currency and only logs a warning.
                if (ddsColumn is IDdsFactColumn ddsFactColumn && ddsFactColumn.Cell.IsMultiCurrency)
                {
                    var currencyValue = row.Cell(8).GetString();
                    ICurrencyMember? currency = _currencyResolver.Resolve(currencyValue, ddsColumn);
                    if (currency != null)
                        ddsRow.SetCurrency(ddsFactColumn, currency);
                    else if (_logger.IsEnabled(LogLevel.Warning))
                        _logger.LogWarning("Excel cell {excelColumn}{excelRow}: unable to resolve currency for multi-currency fact from value {currencyValue}.",
                                           valueCell.Address.ColumnLetter, valueCell.Address.RowNumber, currencyValue);
                }
            }
        }

        /// <summary>
        /// Maps a ClosedXML cell value to a boxed bool, double, string or DateTime, with null for
        /// blank cells. Any other type, such as an error or time-span cell, throws
        /// NotImplementedException and ends the whole import.
        /// </summary>
        private object? GetCellValue(XLCellValue cellValue) => cellValue.Type switch {
            XLDataType.Boolean => cellValue.GetBoolean(),
            XLDataType.Number => cellValue.GetNumber(),
            XLDataType.Text => cellValue.GetText(),
            XLDataType.DateTime => cellValue.GetDateTime(),
            XLDataType.Blank => null,
            _ => throw new NotImplementedException($"Unknown Excel data type '{cellValue.Type}'.")
        };
    }
}
