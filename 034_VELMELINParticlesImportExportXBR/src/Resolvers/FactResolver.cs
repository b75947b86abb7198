/*
 * Turns one XBRL fact element into a typed fact. The element name becomes a metric QName, and the
 * metric's DTO supplies its data type. A switch on that type picks the fact class and how the text
 * value is converted. Numeric facts also take their precision from decimals and their unit from
 * the table built by CurrencyResolver.
 */
using System.Xml.Linq;
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers;

public sealed class FactResolver : XbrlResolverBase, IFactResolver
{
    private readonly IDtoQnameMapper<IMetric> _metricDtoQnameMapper;
    private readonly IDtoQnameMapper<IMember> _memberDtoQnameMapper;
    private readonly IHashCodeUtility _hashCodeUtility;
    private readonly IValueConverter _valueConverter;

    public FactResolver(
        IDtoQnameMapper<IMetric> metricDtoQnameMapper,
        IDtoQnameMapper<IMember> memberDtoQnameMapper,
        IHashCodeUtility hashCodeUtility,
        IValueConverter valueConverter)
    {
        _metricDtoQnameMapper = metricDtoQnameMapper;
        _memberDtoQnameMapper = memberDtoQnameMapper;
        _hashCodeUtility = hashCodeUtility;
        _valueConverter = valueConverter;
    }

    public FactBase GetFact(XElement factElement, IReadOnlyDictionary<string, QName> currencies)
    {
        // contextRef is required here, and FactFactory only passes elements that have it.
        var contextReference = factElement.Attribute("contextRef")!.Value;
        // Transform maps the element's QName to the metric, then Resolve loads its DTO, whose
        // DataType drives the switch.
        var metric = _metricDtoQnameMapper.Transform(GetQName(factElement.Name, factElement));
        var metricDto = _metricDtoQnameMapper.Resolve(metric);

        switch (metricDto.DataType)
        {
            case DataType.Boolean:
            case DataType.Check:
                return new BooleanFact(
                    contextReference,
                    metric,
                    _valueConverter.Convert<bool>(factElement.Value, metricDto.DataType),
                    _hashCodeUtility);

            case DataType.Date:
                return new DateFact(
                    contextReference,
                    metric,
                    _valueConverter.Convert<DateOnly>(factElement.Value, metricDto.DataType),
                    _hashCodeUtility);

            case DataType.String:
            case DataType.Text:
                // String and text facts keep the element text unconverted.
                return new StringFact(contextReference, metric, factElement.Value, _hashCodeUtility);

            case DataType.Currency:
            case DataType.Decimal:
            case DataType.Percentage:
                return new DecimalNumberFact(
                    contextReference,
                    metric,
                    _valueConverter.Convert<decimal>(factElement.Value, metricDto.DataType),
                    GetDecimals(factElement),
                    GetCurrency(factElement, currencies),
                    _hashCodeUtility);
            // The value is converted to decimal and then cast to long, which drops any fraction
            // toward zero: if the converter yields 12.7, the fact holds 12. Values beyond the long
            // range throw OverflowException.
            case DataType.Integer:
                return new IntegerNumberFact(
                    contextReference,
                    metric,
                    (long)_valueConverter.Convert<decimal>(factElement.Value, metricDto.DataType),
                    GetDecimals(factElement),
                    GetCurrency(factElement, currencies),
                    _hashCodeUtility);

            // For multiple-choice metrics the element text is itself a QName, which is mapped to a
            // domain member.
            case DataType.MultipleChoice:
                return new QNameFact(
                    contextReference,
                    metric,
                    _memberDtoQnameMapper.Transform(GetQName(factElement.Value, factElement)),
                    _hashCodeUtility);

            default:
                throw new NotImplementedException($"Unable to parse fact of date type {metricDto.DataType}.");
        }
    }

    /// <summary>
    /// A missing decimals attribute throws on .Value, and a non-integer one throws in
    /// Convert.ToInt32. Both are caught and give 0, so "INF" or "2.5" also yield 0.
    /// </summary>
    private static int GetDecimals(XElement fact)
    {
        try
        {
            var decimalsAsString = fact.Attribute("decimals").Value;
            return Convert.ToInt32(decimalsAsString);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    private static QName GetCurrency(XElement element, IReadOnlyDictionary<string, QName> currencies)
    {
        // unitRef must be present, and an id absent from the table makes the indexer throw
        // KeyNotFoundException.
        var currencyReference = element.Attribute("unitRef")!.Value;
        return currencies[currencyReference];
    }
}
