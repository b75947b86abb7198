/*
 * Builds the two-column name/value parameters table for a report: entity identifier, reference
 * period and base currency, then the decimals parameters. A decimals row is added only when its
 * name is in usedDecimalVariables. Its value comes from the default-precision resolver, so it
 * matches the precision for which the writer adds no suffix.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public class EbaParametersMapper : IEbaParametersMapper
{
    private readonly IDecimalParametersResolver _decimalParametersResolver;

    public EbaParametersMapper(IDecimalParametersResolver decimalParametersResolver)
    {
        _decimalParametersResolver = decimalParametersResolver;
    }

    public CsvModel.CsvModel Map(IReport report, IReadOnlyDictionary<string, string> namespaces, IEnumerable<string> usedDecimalVariables)
    {
        var columns = new CsvRow(new[] { new CsvColumn<string>("name"), new CsvColumn<string>("value") });

        // When a namespace URI equals the report's scheme, the prefix of the first match is used
        // instead. For example, a prefix "lei" mapped to that scheme gives an entityID of "lei:"
        // followed by the identifier; with no match the raw scheme is used.
        var scheme = namespaces.Any(x => x.Value == report.Scheme) ? namespaces.First(x => x.Value == report.Scheme).Key : report.Scheme;
        
        var row1 = new CsvRow(new[] { new CsvColumn<string>("entityID"), new CsvColumn<string>($"{scheme}:{report.Identifier}") });
        // The writer serializes this date as yyyy-MM-dd.
        var row2 = new CsvRow(new ICsvColumn[] { new CsvColumn<string>("refPeriod"), new CsvColumn<DateTime>(report.Date) });
        var row3 = new CsvRow(new ICsvColumn[] { new CsvColumn<string>("baseCurrency"), new CsvColumn<QName>(report.Currency.ISOCurrencyCode) });

        var rows = new List<CsvRow> { row1, row2, row3 };

        // The order of these four calls fixes the order of the decimals rows; names not in
        // usedDecimalVariables produce no row.
        TryAddDecimalRow(rows, usedDecimalVariables, "decimalsInteger", DataType.Integer);
        TryAddDecimalRow(rows, usedDecimalVariables, "decimalsMonetary", DataType.Monetary);
        TryAddDecimalRow(rows, usedDecimalVariables, "decimalsPercentage", DataType.Percentage);
        TryAddDecimalRow(rows, usedDecimalVariables, "decimalsDecimal", DataType.Decimal);

        return new CsvModel.CsvModel(columns, rows);
    }

    private void TryAddDecimalRow(List<CsvRow> rows, IEnumerable<string> usedDecimalVariables, string parameterName, DataType dataType)
    {
        // The match is an exact string comparison; for example, "decimalsMonetary" adds a row with
        // the value -3.
        if(usedDecimalVariables.Contains(parameterName))
            rows.Add(new CsvRow(new ICsvColumn[] { new CsvColumn<string>(parameterName), new CsvColumn<int>(_decimalParametersResolver.Resolve(dataType)) }));
    }
}
