/*
 * Member DTO that also carries the currency's ISO code as a QName. The model constructor reads
 * ISOCurrencyCode and passes the same source on as the member, so Member builds name, code and
 * concept from it.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members
{
    public sealed class CurrencyMember
        : Member, ICurrencyMember
    {
        public CurrencyMember(VELMELIN.DPM.Model.Dictionary.Domains.Members.ICurrencyMember currencyMember) :
            this(
                currencyMember.ISOCurrencyCode,
                currencyMember
            )
        {
        }

        /// <summary>
        /// The Member base derives QName and MemberCode from member, and iSOCurrencyCode is stored
        /// as given.
        /// </summary>
        public CurrencyMember(VELMELIN.DPM.Model.Codes.QName iSOCurrencyCode, VELMELIN.DPM.Model.Dictionary.Domains.Members.IMember member) : base(member)
        {
            ISOCurrencyCode = iSOCurrencyCode;
        }

        /// <summary>
        /// The ISO code of the currency,
        /// </summary>
        public VELMELIN.DPM.Model.Codes.QName ISOCurrencyCode { get; }
    }
}
