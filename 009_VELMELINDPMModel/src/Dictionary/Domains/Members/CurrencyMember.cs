/*
 * Currency member: a Member that also holds an ISO currency code, with its domain resolved lazily
 * from the getDomain delegate.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Members;

/// <summary>
/// Corresponds to a currency member.
/// </summary>
public sealed class CurrencyMember(QName isoCurrencyCode, IConcept<QName> concept, Func<IDomain> getDomain)
    : Member(concept, getDomain), ICurrencyMember
{
    /// <inheritdoc />
    public QName ISOCurrencyCode { get; } = isoCurrencyCode;

    /// <inheritdoc />
    public override string ToString()
    {
        // Appends the currency code after the base text, with a space between them.
        return $"{base.ToString()} {ISOCurrencyCode}";
    }
}
