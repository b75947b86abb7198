/*
 * Member standing for a currency, carrying its ISO currency code as a QName.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Members;

public interface ICurrencyMember : IMember
{
	QName ISOCurrencyCode { get; }
}
