using System.Collections.Generic;
using System.Linq;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    /// <summary>
    /// Currencies of the container: the currency members grouped by their ISO 4217 code.
    /// </summary>
    public class CurrencyRepository : ICurrencyRepository
    {
        /// <summary>
        /// The ISO 4217 currency codes, offered where a report currency is chosen.
        /// </summary>
        public static IReadOnlyList<string> Iso4217Currencies { get; } = new[]
        {
            "AED", "AFN", "ALL", "AMD", "ANG", "AOA", "ARS", "AUD", "AWG", "AZN", "BAM", "BBD", "BDT", "BGN", "BHD", "BIF",
            "BMD", "BND", "BOB", "BRL", "BSD", "BTN", "BWP", "BYN", "BZD", "CAD", "CDF", "CHF", "CLP", "CNY", "COP", "CRC",
            "CUC", "CUP", "CVE", "CZK", "DJF", "DKK", "DOP", "DZD", "EGP", "ERN", "ETB", "EUR", "FJD", "FKP", "GBP", "GEL",
            "GHS", "GIP", "GMD", "GNF", "GTQ", "GYD", "HKD", "HNL", "HRK", "HTG", "HUF", "IDR", "ILS", "INR", "IQD", "IRR",
            "ISK", "JMD", "JOD", "JPY", "KES", "KGS", "KHR", "KMF", "KPW", "KRW", "KWD", "KYD", "KZT", "LAK", "LBP", "LKR",
            "LRD", "LSL", "LYD", "MAD", "MDL", "MGA", "MKD", "MMK", "MNT", "MOP", "MRU", "MUR", "MVR", "MWK", "MXN", "MYR",
            "MZN", "NAD", "NGN", "NIO", "NOK", "NPR", "NZD", "OMR", "PAB", "PEN", "PGK", "PHP", "PKR", "PLN", "PYG", "QAR",
            "RON", "RSD", "RUB", "RWF", "SAR", "SBD", "SCR", "SDG", "SEK", "SGD", "SHP", "SLE", "SLL", "SOS", "SRD", "SSP",
            "STN", "SVC", "SYP", "SZL", "THB", "TJS", "TMT", "TND", "TOP", "TRY", "TTD", "TWD", "TZS", "UAH", "UGX", "USD",
            "UYU", "UZS", "VES", "VND", "VUV", "WST", "XAF", "XCD", "XOF", "XPF", "YER", "ZAR", "ZMW", "ZWL",
        };

        private readonly ICurrencyMemberRepository _currencyMemberRepository;

        /// <summary>
        /// Built once, so a currency read twice is the same object (reports compare their currencies).
        /// </summary>
        private readonly Lazy<IReadOnlyList<ICurrency>> _currencies;

        public CurrencyRepository(ICurrencyMemberRepository currencyMemberRepository)
        {
            _currencyMemberRepository = currencyMemberRepository;
            _currencies = new Lazy<IReadOnlyList<ICurrency>>(() => _currencyMemberRepository.GetAll()
                                            .GroupBy(x => x.ISOCurrencyCode)
                                            .Select(x => new Currency(x.Key, x.Select(y => y.MemberCode).ToList()))
                                            .ToList());
        }

        public IEnumerable<ICurrency> GetAll()
        {
            // One currency per ISO code; several members may stand for the same currency.
            return _currencies.Value;
        }

        /// <summary>
        /// Matches the local name of the ISO code ("EUR" for iso4217:EUR); null when the container has no such currency.
        /// </summary>
        public ICurrency GetByISOCode(string isoCode)
        {
            return GetAll().FirstOrDefault(x => x.ISOCurrencyCode.LocalName == isoCode);
        }
    }
}
