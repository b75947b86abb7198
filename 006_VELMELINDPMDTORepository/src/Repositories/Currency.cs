/*
 * Immutable holder pairing an ISO currency QName with the member codes that denote that currency,
 * both set once in the constructor.
 */
using System.Collections.Generic;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class Currency : ICurrency
    {
        public Currency(QName isoCurrencyCode, IEnumerable<MemberCode> memberCodes)
        {
            ISOCurrencyCode = isoCurrencyCode;
            MemberCodes = memberCodes;
        }
        
        public QName ISOCurrencyCode { get; }

        public IEnumerable<MemberCode> MemberCodes { get; }
    }
}
