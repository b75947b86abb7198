/*
 * Language that labels refer to, identified only by its ISO code.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public interface ILanguage : IExternalPropertiesProvider
{
	string IsoCode { get; }
}
