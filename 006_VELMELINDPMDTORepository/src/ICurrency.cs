/*
 * Describes a currency by its ISO code, held as a QName, together with its member codes.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.DPM.DTO.Repository;

public interface ICurrency
{
    public QName ISOCurrencyCode { get; }

    public IEnumerable<MemberCode> MemberCodes { get; }
}
