/*
 * Turns one cell value of a DDS row into a typed XBRL fact bound to a given context id. The fact
 * column's data type selects the fact class, and the metric QName comes from looking up the cell's
 * metric code in the member repository. Numeric facts also take a decimals value from the report's
 * decimal resolver and a unit from the currency resolver, and every fact receives the shared hash
 * code utility.
 */
using System.Globalization;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers
{
    public sealed class FactResolver : IFactResolver
    {
        private readonly IMemberRepository _memberRepository;
        private readonly IHashCodeUtility _hashCodeUtility;
        private readonly ICurrencyResolver _currencyResolver;
        private readonly IDecimalResolverFactory _decimalResolverFactory;

        public FactResolver(IMemberRepository memberRepository, IHashCodeUtility hashCodeUtility, ICurrencyResolver currencyResolver, IDecimalResolverFactory decimalResolverFactory)
        {
            _memberRepository = memberRepository;
            _hashCodeUtility = hashCodeUtility;
            _currencyResolver = currencyResolver;
            _decimalResolverFactory = decimalResolverFactory;
        }
        
        /// <summary>
        /// Returns null when the row holds no value for the column, so the caller gets no fact
        /// rather than an empty one.
        /// </summary>
        public FactBase? ResolveFact(IDdsFactColumn factColumn, IDdsRepositoryRow row, string contextId,
            IReport report)
        {
            var value = row[factColumn];
       
            if (value == null) 
                return null;
            
            // Looked up only after the null check, so empty cells cost no repository call.
            var metric = _memberRepository.GetByCode(factColumn.Cell.MetricCode.Value);

            return factColumn.DataType switch
            {
                Commons.DataType.Boolean or Commons.DataType.AccComparison => value is bool typedValue
                                ? new BooleanFact(contextId, metric.QName, typedValue, _hashCodeUtility)
                                : new BooleanFact(contextId, metric.QName, Convert.ToBoolean(value, CultureInfo.InvariantCulture),
                                    _hashCodeUtility),
                Commons.DataType.Date =>
                    value is DateOnly typedValue
                        ? new DateFact(contextId, metric.QName, typedValue, _hashCodeUtility)
                        : value is DateTime dateTimeValue
                            ? new DateFact(contextId, metric.QName, DateOnly.FromDateTime(dateTimeValue), _hashCodeUtility)
                            : new DateFact(contextId, metric.QName,
                            DateOnly.FromDateTime(Convert.ToDateTime(value, CultureInfo.InvariantCulture)), _hashCodeUtility),
                Commons.DataType.Member => new QNameFact(contextId, metric.QName, (value as IMember)!.QName, _hashCodeUtility),
                Commons.DataType.String or Commons.DataType.Enumeration => new StringFact(contextId, metric.QName,
                    Convert.ToString(value) ?? string.Empty, _hashCodeUtility),
                Commons.DataType.Percent or Commons.DataType.Monetary or Commons.DataType.SolvencyRatio => new DecimalNumberFact(contextId, metric.QName,
                    Convert.ToDecimal(value), _decimalResolverFactory.GetDecimalResolver(report).ResolveDecimal(value, factColumn),
                    _currencyResolver.ResolveCurrency(row, factColumn, report), _hashCodeUtility),
                Commons.DataType.Integer => new IntegerNumberFact(contextId, metric.QName,
                    Convert.ToInt64(value), _decimalResolverFactory.GetDecimalResolver(report).ResolveDecimal(value, factColumn), _currencyResolver.ResolveCurrency(row, factColumn, report),
                    _hashCodeUtility),
                _ => throw new NotImplementedException($"Unable to create fact for data type {factColumn.DataType}.")
            };
        }
    }
}
