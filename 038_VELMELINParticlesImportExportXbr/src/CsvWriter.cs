/*
 * Writes a CSV model to a stream with CsvHelper: the header row first, then each data row. A row
 * that holds fact columns becomes one CSV record per row of the single DDS repository those facts
 * share, and every column is resolved again against that repository row. A row without fact
 * columns is written once from its stored values. A fact value gets a decimals suffix when its
 * precision differs from the default for its type, and a currency column is left empty for EUR.
 * Where duplicated datapoints conflict, a warning is logged and the first value is written.
 */
using System.Globalization;
using VELMELIN.Commons;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using Constants = VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Constants;
using VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export
{
    public class CsvWriter : ICsvWriter
    {
        private const char CsvSeparator = ',';
        /// <summary>
        /// A currency equal to this QName is written as an empty cell rather than as its name.
        /// </summary>
        private static readonly QName DefaultCurrencyQname = new("iso4217", "EUR");
        /// <summary>
        /// Only facts of these data types are checked for a decimals suffix.
        /// </summary>
        private static readonly IEnumerable<DataType> DecimalDataTypes = new[] { DataType.Decimal, DataType.Integer, DataType.Monetary, DataType.Percentage };
        private readonly ILogger _logger;
        private readonly ICurrencyResolver _currencyResolver;
        private readonly IDecimalResolverFactory _decimalResolverFactory;
        private readonly IDecimalParametersResolver _decimalParametersResolver;

        public CsvWriter(ILogger<CsvWriter> logger, ICurrencyResolver currencyResolver,
            IDecimalResolverFactory decimalResolverFactory, IDecimalParametersResolver decimalParametersResolver)
        {
            _logger = logger;
            _currencyResolver = currencyResolver;
            _decimalResolverFactory = decimalResolverFactory;
            _decimalParametersResolver = decimalParametersResolver;
        }

        public void Write(Stream outputStream, CsvModel.CsvModel model)
        {
            // leaveOpen keeps the caller's stream open, and the final argument to the CsvHelper
            // writer does the same for streamWriter. The using declarations dispose csvWriter
            // first and then streamWriter, which flushes the buffered output.
            using var streamWriter = new StreamWriter(outputStream, leaveOpen: true);
            using var csvWriter = new CsvHelper.CsvWriter(streamWriter, CultureInfo.InvariantCulture, true);

            WriteRow(csvWriter, model.Header.Columns.Select(column => SerializeColumn(column)));

            foreach (var row in model.Rows)
            {
                // if there is a factcolumn, loop through all the fact's rows and print the row for each one of them
                if(row.Columns.Any(col => col is ICsvColumn<Fact>))
                {
                    var ddsRepositories = row.Columns.OfType<ICsvColumn<Fact>>().Select(fact => fact.Value.DdsRepository).Distinct();
                    // Single requires every fact column in the row to point at the same
                    // repository; with two or more distinct repositories it throws
                    // InvalidOperationException.
                    foreach (var rowRepository in ddsRepositories.Single().Rows)
                    {
                        // Each record serializes all columns again, so plain columns repeat the
                        // same value on every record produced from this row.
                        WriteRow(csvWriter, row.Columns.Select(column => SerializeColumn(column, rowRepository)));
                    }

                    continue;
                }

                // if there isn't a factcolumn, just print the row once
                WriteRow(csvWriter, row.Columns.Select(column => SerializeColumn(column)));
            }
        }

        private void WriteRow(CsvHelper.CsvWriter csvWriter, IEnumerable<string> values)
        {
            foreach (var value in values)
                csvWriter.WriteField(value);

            csvWriter.NextRecord();
        }

        private string SerializeColumn(ICsvColumn column) => SerializeValue(column.Value);

        private string SerializeValue(object? value)
        {
            // Booleans become "true" or "false", dates become yyyy-MM-dd, numbers use the shared
            // decimal format, a member becomes its QName, and null becomes an empty cell.
            return value switch
            {
                string s => s,
                bool b => b.ToString().ToLower(),
                DateTime dt => dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                DateOnly dOnly => dOnly.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                DPM.DTO.Model.Dictionary.Domains.Members.IMember member => member.QName.ToString(),
                null => string.Empty,
                decimal d => d.ToString(Constants.DecimalNumberFormatInfo),
                double d => d.ToString(Constants.DecimalNumberFormatInfo),
                _ => value.ToString()
            };
        }

        private string? SerializeColumn(ICsvColumn column, IDdsRepositoryRow rowRepository)
        {
            if (column is ICsvColumn<Fact> factColumn)
            {
                // Every fact column mapped to this datapoint is read from the same repository row,
                // and Distinct collapses equal values so that only real conflicts remain.
                var factValues = factColumn.Value.FactColumns.Select(f => rowRepository[f]).Distinct();
                // With no fact columns the value is null, which serializes to an empty string and
                // skips the suffix.
                var value = factValues.FirstOrDefault();
                var serializedValue = SerializeValue(value);

                if (!string.IsNullOrEmpty(serializedValue))
                {
                    // The suffix is decided from the first fact column's data type only.
                    var suffix = ResolveDecimalSuffix(value, factColumn.Value.FactColumns.First(), factColumn.Value.Report);
                    if (suffix != null)
                        serializedValue += suffix;
                }


                // Count enumerates the query again; more than one distinct value means the
                // duplicated cells disagree.
                if (factValues.Count() > 1)
                {
                    _logger.LogWarning("Duplicated data point with different values. Exported fact value - {ExportedFactValue}. Cell codes: {ProblematicCellCodes}",
                        serializedValue,
                        factColumn.Value.FactColumns.Select(col => col.Cell.CellCode));
                    return serializedValue;
                }

                return serializedValue;
            }

            if (column is ICsvColumn<IDdsContextColumn> contextColumn)
            {
                return SerializeValue(rowRepository[contextColumn.Value]);
            }

            if (column is ICsvColumn<ICurrencyContext> currencyColumn)
            {
                // Each fact column's currency is resolved for this repository row, and duplicates
                // are collapsed before the check for conflicts.
                var currencies = currencyColumn.Value.FactColumns.Select(factColumn => _currencyResolver.ResolveCurrency(rowRepository, factColumn, currencyColumn.Value.Report)).Distinct();

                if (currencies.Count() > 1)
                {
                    _logger.LogWarning(
                        "Found multiple currencies for duplicated data point. Cell codes: {ProblematicCellCodes}",
                        currencyColumn.Value.FactColumns.Select(col => col.Cell.CellCode)
                    );
                }

                // On conflicting currencies the first one is written, after the warning is logged.
                var currency = currencies.First();

                if (currency.Equals(DefaultCurrencyQname))
                    return string.Empty;

                return SerializeValue(currency);
            }

            return SerializeValue(column.Value);
        }

        private string? ResolveDecimalSuffix(object? value, IDdsFactColumn factColumn, IReport report)
        {
            // Strings, dates and other non-numeric types never get a suffix.
            if (!DecimalDataTypes.Contains(factColumn.DataType))
                return null;

            var resolvedDecimal = _decimalResolverFactory.GetDecimalResolver(report).ResolveDecimal(value, factColumn);
            // When the resolved precision equals the default for the type, no suffix is added; for
            // example, a monetary value resolved to -3 gets none.
            if (resolvedDecimal == _decimalParametersResolver.Resolve(factColumn.DataType))
                return null;

            // For example, a monetary value resolved to 2 gets "d2" appended, and a value resolved
            // to -6 gets "d-6".
            return $"d{resolvedDecimal}";
        }
    }
}
