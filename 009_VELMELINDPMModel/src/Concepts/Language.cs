/*
 * Immutable language whose only data, and whose text form, is the ISO code it was built with.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public sealed class Language : ExternalPropertiesProvider
	, ILanguage
{
	public Language(string isoCode)
	{
		IsoCode = isoCode;
	}

	public string IsoCode { get; }

	public override string ToString()
	{
		return IsoCode;
	}
}
